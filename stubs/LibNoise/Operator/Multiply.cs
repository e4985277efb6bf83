// Stand-in for LibNoise.Unity's Multiply: the product of two modules.
namespace LibNoise.Unity.Operator
{
    public class Multiply : ModuleBase
    {
        private ModuleBase lhs;
        private ModuleBase rhs;

        public Multiply(ModuleBase lhs, ModuleBase rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        public override double GetValue(double x, double y, double z)
        {
            return lhs.GetValue(x, y, z) * rhs.GetValue(x, y, z);
        }
    }
}
