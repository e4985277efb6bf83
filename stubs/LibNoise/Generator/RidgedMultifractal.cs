// Stand-in for LibNoise.Unity's RidgedMultifractal: sharp ridges, finer where the coarser octaves rise.
using System;

namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// Octave i gives the ridge (1 - |n|)^2, weighted by the octave before it (so detail gathers
    /// on the ridges) and by 1 / Lacunarity^i. The weighted sum is mapped onto -1..1.
    /// </summary>
    public class RidgedMultifractal : ModuleBase
    {
        private QualityMode quality = QualityMode.Standard;

        public double Frequency { get; set; } = 1;
        public double Lacunarity { get; set; } = 2;
        public int OctaveCount { get; set; } = 6;
        public int Seed { get; set; }

        public RidgedMultifractal()
        {
        }

        public RidgedMultifractal(double frequency, double lacunarity, int octaves, int seed, QualityMode quality)
        {
            Frequency = frequency;
            Lacunarity = lacunarity;
            OctaveCount = octaves;
            Seed = seed;
            this.quality = quality;
        }

        public override double GetValue(double x, double y, double z)
        {
            double value = 0;
            double total = 0;
            double weight = 1;
            double amplitude = 1;
            double frequency = Frequency;
            for (int i = 0; i < OctaveCount; i++)
            {
                double ridge = 1 - Math.Abs(GradientNoise.Value(x * frequency, y * frequency, z * frequency, Seed + i, quality));
                ridge *= ridge * weight;
                weight = Math.Min(Math.Max(ridge * 2, 0), 1);
                value += ridge * amplitude;
                total += amplitude;
                frequency *= Lacunarity;
                amplitude /= Lacunarity;
            }
            return total > 0 ? value / total * 2 - 1 : 0;
        }
    }
}
