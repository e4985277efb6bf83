// Stand-in for LibNoise.Unity's Blend: a mix of two modules, weighted by a third.
using System;

namespace LibNoise.Unity.Operator
{
    /// <summary>
    /// The controller's -1..1 goes from all lhs to all rhs; beyond that range it holds at one side.
    /// </summary>
    public class Blend : ModuleBase
    {
        private ModuleBase lhs;
        private ModuleBase rhs;
        private ModuleBase controller;

        public Blend(ModuleBase lhs, ModuleBase rhs, ModuleBase controller)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            this.controller = controller;
        }

        public override double GetValue(double x, double y, double z)
        {
            double t = Math.Min(Math.Max((controller.GetValue(x, y, z) + 1) / 2, 0), 1);
            double a = lhs.GetValue(x, y, z);
            return a + (rhs.GetValue(x, y, z) - a) * t;
        }
    }
}
