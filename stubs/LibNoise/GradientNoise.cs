// Stand-in for LibNoise.Unity's noise core (GradientNoise): seeded lattice hashing and gradient noise.
using System;
using LibNoise.Unity;

namespace LibNoise
{
    /// <summary>
    /// Each lattice point gets a gradient picked by a hash of its coordinates and the seed; a
    /// sample sums the eight corner gradients dotted with the offsets to it, eased by the quality
    /// mode. The value is 0 on every lattice point and stays within -1..1.
    /// </summary>
    internal static class GradientNoise
    {
        public static double Value(double x, double y, double z, int seed, QualityMode quality)
        {
            int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y), iz = (int)Math.Floor(z);
            double fx = x - ix, fy = y - iy, fz = z - iz;
            double sx = Ease(fx, quality), sy = Ease(fy, quality), sz = Ease(fz, quality);

            double x00 = Lerp(Corner(ix, iy, iz, fx, fy, fz, seed), Corner(ix + 1, iy, iz, fx - 1, fy, fz, seed), sx);
            double x10 = Lerp(Corner(ix, iy + 1, iz, fx, fy - 1, fz, seed), Corner(ix + 1, iy + 1, iz, fx - 1, fy - 1, fz, seed), sx);
            double x01 = Lerp(Corner(ix, iy, iz + 1, fx, fy, fz - 1, seed), Corner(ix + 1, iy, iz + 1, fx - 1, fy, fz - 1, seed), sx);
            double x11 = Lerp(Corner(ix, iy + 1, iz + 1, fx, fy - 1, fz - 1, seed), Corner(ix + 1, iy + 1, iz + 1, fx - 1, fy - 1, fz - 1, seed), sx);
            return Lerp(Lerp(x00, x10, sy), Lerp(x01, x11, sy), sz) / Peak(quality);
        }

        public static uint Hash(int x, int y, int z, int seed)
        {
            return Mix(Mix(Mix((uint)seed ^ (uint)x) ^ (uint)y) ^ (uint)z);
        }

        /// <summary>
        /// Scrambles the bits of h (multiply by odd constants, fold the high bits down).
        /// </summary>
        public static uint Mix(uint h)
        {
            h *= 0x9E3779B1u;
            h ^= h >> 16;
            h *= 0x85EBCA6Bu;
            h ^= h >> 13;
            h *= 0xC2B2AE35u;
            return h ^ (h >> 16);
        }

        /// <summary>
        /// A hash as a number in 0..1 (1 excluded).
        /// </summary>
        public static double Unit(uint h)
        {
            return (h >> 8) / 16777216.0;
        }

        // The gradient is one of the twelve edge directions of a cube, e.g. (1, -1, 0).
        private static double Corner(int ix, int iy, int iz, double dx, double dy, double dz, int seed)
        {
            uint g = Hash(ix, iy, iz, seed) % 12;
            double a = (g & 1) == 0 ? 1 : -1;
            double b = (g & 2) == 0 ? 1 : -1;
            switch (g >> 2)
            {
                case 0: return a * dx + b * dy;
                case 1: return a * dx + b * dz;
                default: return a * dy + b * dz;
            }
        }

        private static double Ease(double t, QualityMode quality)
        {
            switch (quality)
            {
                case QualityMode.Low: return t;
                case QualityMode.Standard: return t * t * (3 - 2 * t);
                default: return t * t * t * (t * (t * 6 - 15) + 10);
            }
        }

        // The largest sum the eight corners can reach in a cell (by a search over the cell and
        // the gradient choices), so that one octave spans -1..1.
        private static double Peak(QualityMode quality)
        {
            switch (quality)
            {
                case QualityMode.Low: return 1.065;
                case QualityMode.Standard: return 1.045;
                default: return 1.037;
            }
        }

        private static double Lerp(double a, double b, double t)
        {
            return a + (b - a) * t;
        }
    }
}
