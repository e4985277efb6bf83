// Stand-in for LibNoise.Unity's Max: the larger of two modules' values.
namespace LibNoise.Unity.Operator
{
    public class Max : ModuleBase
    {
        private ModuleBase lhs;
        private ModuleBase rhs;

        public Max(ModuleBase lhs, ModuleBase rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        public override double GetValue(double x, double y, double z)
        {
            return System.Math.Max(lhs.GetValue(x, y, z), rhs.GetValue(x, y, z));
        }
    }
}
