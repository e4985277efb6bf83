// Stand-in for LibNoise.Unity's Cylinders: nested cylinders around the y axis.
using System;

namespace LibNoise.Unity.Generator
{
    /// <summary>
    /// 1 on each cylinder wall (radius a whole number over Frequency), falling linearly to -1
    /// halfway between walls.
    /// </summary>
    public class Cylinders : ModuleBase
    {
        public double Frequency { get; set; } = 1;

        public override double GetValue(double x, double y, double z)
        {
            double r = Math.Sqrt(x * x + z * z) * Frequency;
            double f = r - Math.Floor(r);
            return 1 - 4 * Math.Min(f, 1 - f);
        }
    }
}
