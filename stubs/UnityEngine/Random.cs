// Stand-in for UnityEngine.Random (Unity 4 API): one shared, seedable pseudo-random generator (xorshift128), thread-safe.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object sync = new object();
        private static int currentSeed;
        private static uint s0, s1, s2, s3;

        // Starts from seed 0, so a run that never sets a seed repeats itself.
        static Random()
        {
            Reseed(0);
        }

        // Setting it restarts the sequence; the same seed gives the same sequence.
        public static int seed
        {
            get { lock (sync) { return currentSeed; } }
            set { lock (sync) { Reseed(value); } }
        }

        // In [0,1], both ends included.
        public static float value
        {
            get { lock (sync) { return NextFloat(); } }
        }

        // In [min,max], both ends included.
        public static float Range(float min, float max)
        {
            lock (sync) { return min + (max - min) * NextFloat(); }
        }

        // In [min,max): max excluded; min when they are equal; in (max,min] when max is below min.
        public static int Range(int min, int max)
        {
            lock (sync)
            {
                if (min == max) return min;
                long span = Math.Abs((long)max - min);
                long step = (long)(Next() % (ulong)span);
                return (int)(min < max ? min + step : min - step);
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                lock (sync)
                {
                    while (true)
                    {
                        Vector2 v = new Vector2(NextFloat() * 2f - 1f, NextFloat() * 2f - 1f);
                        if (v.sqrMagnitude <= 1f) return v;
                    }
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { lock (sync) { return NextInSphere(); } }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                lock (sync)
                {
                    while (true)
                    {
                        Vector3 v = NextInSphere();
                        if (v.sqrMagnitude > 1e-6f) return v.normalized;
                    }
                }
            }
        }

        // Uniformly spread over all orientations.
        public static Quaternion rotation
        {
            get
            {
                lock (sync)
                {
                    double u1 = NextFloat(), a = 2.0 * Math.PI * NextFloat(), b = 2.0 * Math.PI * NextFloat();
                    double p = Math.Sqrt(1.0 - u1), q = Math.Sqrt(u1);
                    return new Quaternion((float)(p * Math.Sin(a)), (float)(p * Math.Cos(a)), (float)(q * Math.Sin(b)), (float)(q * Math.Cos(b)));
                }
            }
        }

        private static Vector3 NextInSphere()
        {
            while (true)
            {
                Vector3 v = new Vector3(NextFloat() * 2f - 1f, NextFloat() * 2f - 1f, NextFloat() * 2f - 1f);
                if (v.sqrMagnitude <= 1f) return v;
            }
        }

        private static void Reseed(int newSeed)
        {
            currentSeed = newSeed;
            uint h = (uint)newSeed;
            s0 = Mix(ref h); s1 = Mix(ref h); s2 = Mix(ref h); s3 = Mix(ref h);
            if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
        }

        // Steps h and returns a scrambled copy of it, to spread one seed over the four state words.
        private static uint Mix(ref uint h)
        {
            h += 0x9E3779B9u;
            uint z = h;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        private static float NextFloat() { return (Next() & 0x7FFFFFu) / 8388607f; }
    }
}
