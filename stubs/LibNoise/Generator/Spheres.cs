// Stand-in for LibNoise.Unity's Spheres: nested spheres around the origin.
using System;

namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// 1 on each sphere shell (radius a whole number over Frequency), falling linearly to -1
    /// halfway between shells.
    /// </summary>
    public class Spheres : ModuleBase
    {
        public double Frequency { get; set; } = 1;

        public override double GetValue(double x, double y, double z)
        {
            double r = Math.Sqrt(x * x + y * y + z * z) * Frequency;
            double f = r - Math.Floor(r);
            return 1 - 4 * Math.Min(f, 1 - f);
        }
    }
}
