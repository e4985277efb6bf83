// Stand-in for LibNoise.Unity's Billow: fractal noise of folded octaves, giving puffy lumps.
namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// As Perlin, but each octave n becomes 2|n| - 1, so its troughs fold into rounded crests.
    /// The value stays within plus or minus the sum of the amplitudes.
    /// </summary>
    public class Billow : ModuleBase
    {
        public double Frequency { get; set; } = 1;
        public double Lacunarity { get; set; } = 2;
        public double Persistence { get; set; } = 0.5;
        public int OctaveCount { get; set; } = 6;
        public int Seed { get; set; }

        public override double GetValue(double x, double y, double z)
        {
            double value = 0;
            double amplitude = 1;
            double frequency = Frequency;
            for (int i = 0; i < OctaveCount; i++)
            {
                double n = GradientNoise.Value(x * frequency, y * frequency, z * frequency, Seed + i, QualityMode.Standard);
                value += amplitude * (2 * System.Math.Abs(n) - 1);
                frequency *= Lacunarity;
                amplitude *= Persistence;
            }
            return value;
        }
    }
}
