// Stand-in for LibNoise.Unity's Select: one of two modules, chosen by where a third's value falls.
using System;

namespace LibNoise.Unity.Operator
{
    /// <summary>
    /// Gives rhs where the controller lies in Minimum..Maximum and lhs elsewhere. A FallOff above
    /// 0 eases from one to the other over that distance either side of each edge.
    /// </summary>
    public class Select : ModuleBase
    {
        private ModuleBase lhs;
        private ModuleBase rhs;
        private ModuleBase controller;

        public double Minimum { get; set; } = -1;
        public double Maximum { get; set; } = 1;
        public double FallOff { get; set; }

        public Select(ModuleBase lhs, ModuleBase rhs, ModuleBase controller)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            this.controller = controller;
        }

        public override double GetValue(double x, double y, double z)
        {
            double c = controller.GetValue(x, y, z);
            double fallOff = Math.Min(FallOff, (Maximum - Minimum) / 2);
            double t;
            if (fallOff > 0)
            {
                t = Math.Min(Math.Max(Math.Min(c - Minimum + fallOff, Maximum + fallOff - c) / (2 * fallOff), 0), 1);
                t = t * t * (3 - 2 * t);
            }
            else
            {
                t = c >= Minimum && c <= Maximum ? 1 : 0;
            }

            if (t == 0)
            {
                return lhs.GetValue(x, y, z);
            }
            if (t == 1)
            {
                return rhs.GetValue(x, y, z);
            }
            double a = lhs.GetValue(x, y, z);
            return a + (rhs.GetValue(x, y, z) - a) * t;
        }
    }
}
