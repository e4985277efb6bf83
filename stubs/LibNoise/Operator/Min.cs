// Stand-in for LibNoise.Unity's Min: the smaller of two modules' values.
namespace LibNoise.Unity.Operator
{
    public class Min : ModuleBase
    {
        private ModuleBase lhs;
        private ModuleBase rhs;

        public Min(ModuleBase lhs, ModuleBase rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        public override double GetValue(double x, double y, double z)
        {
            return System.Math.Min(lhs.GetValue(x, y, z), rhs.GetValue(x, y, z));
        }
    }
}
