// Stand-in for LibNoise.Unity's Voronoi: cellular noise, one value for each cell around a seed point.
using System;

namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// Every lattice cube (at Frequency) holds one seed point at a hashed spot; a sample takes the
    /// value of the nearest seed point, in -displacement..displacement. With distance on, the
    /// distance to that point (mapped to -1..1) is added.
    /// </summary>
    public class Voronoi : ModuleBase
    {
        private double displacement = 1;
        private bool distance;

        public double Frequency { get; set; } = 1;
        public int Seed { get; set; }

        public Voronoi()
        {
        }

        public Voronoi(double frequency, double displacement, int seed, bool distance)
        {
            Frequency = frequency;
            Seed = seed;
            this.displacement = displacement;
            this.distance = distance;
        }

        public override double GetValue(double x, double y, double z)
        {
            x *= Frequency;
            y *= Frequency;
            z *= Frequency;
            int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y), iz = (int)Math.Floor(z);
            double nearest = double.MaxValue;
            uint nearestHash = 0;
            for (int cz = iz - 1; cz <= iz + 1; cz++)
            {
                for (int cy = iy - 1; cy <= iy + 1; cy++)
                {
                    for (int cx = ix - 1; cx <= ix + 1; cx++)
                    {
                        uint h = GradientNoise.Hash(cx, cy, cz, Seed);
                        double dx = cx + GradientNoise.Unit(h) - x;
                        h = GradientNoise.Mix(h);
                        double dy = cy + GradientNoise.Unit(h) - y;
                        h = GradientNoise.Mix(h);
                        double dz = cz + GradientNoise.Unit(h) - z;
                        double d = dx * dx + dy * dy + dz * dz;
                        if (d < nearest)
                        {
                            nearest = d;
                            nearestHash = GradientNoise.Mix(h);
                        }
                    }
                }
            }

            double value = displacement * (GradientNoise.Unit(nearestHash) * 2 - 1);
            if (distance)
            {
                // The nearest seed point is never further than the cube's diagonal, sqrt(3).
                value += Math.Sqrt(nearest) * 2 / Math.Sqrt(3) - 1;
            }
            return value;
        }
    }
}
