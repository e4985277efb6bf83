// Stand-in for LibNoise.Unity's Perlin: fractal gradient noise, octaves summed.
namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// Octave i samples gradient noise (seed + i) at Frequency * Lacunarity^i with amplitude
    /// Persistence^i. The value stays within plus or minus the sum of the amplitudes (-1..1 for
    /// one octave).
    /// </summary>
    public class Perlin : ModuleBase
    {
        private QualityMode quality = QualityMode.Standard;

        public double Frequency { get; set; } = 1;
        public double Lacunarity { get; set; } = 2;
        public double Persistence { get; set; } = 0.5;
        public int OctaveCount { get; set; } = 6;
        public int Seed { get; set; }

        public Perlin()
        {
        }

        public Perlin(double frequency, double lacunarity, double persistence, int octaves, int seed, QualityMode quality)
        {
            Frequency = frequency;
            Lacunarity = lacunarity;
            Persistence = persistence;
            OctaveCount = octaves;
            Seed = seed;
            this.quality = quality;
        }

        public override double GetValue(double x, double y, double z)
        {
            double value = 0;
            double amplitude = 1;
            double frequency = Frequency;
            for (int i = 0; i < OctaveCount; i++)
            {
                value += amplitude * GradientNoise.Value(x * frequency, y * frequency, z * frequency, Seed + i, quality);
                frequency *= Lacunarity;
                amplitude *= Persistence;
            }
            return value;
        }
    }
}
