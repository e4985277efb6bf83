// Stand-in for LibNoise.Unity's Checker: a 3-D checkerboard of unit cubes.
using System;

namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// 1 in cubes whose integer coordinates sum to an even number, -1 in the others.
    /// </summary>
    public class Checker : ModuleBase
    {
        public override double GetValue(double x, double y, double z)
        {
            long sum = (long)Math.Floor(x) + (long)Math.Floor(y) + (long)Math.Floor(z);
            return (sum & 1) == 0 ? 1 : -1;
        }
    }
}
