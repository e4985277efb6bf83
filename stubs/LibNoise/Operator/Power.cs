// Stand-in for LibNoise.Unity's Power: one module's value raised to the power of another's.
namespace LibNoise.Unity.Operator
{
    public class Power : ModuleBase
    {
        private ModuleBase lhs;
        private ModuleBase rhs;

        public Power(ModuleBase lhs, ModuleBase rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        public override double GetValue(double x, double y, double z)
        {
            return System.Math.Pow(lhs.GetValue(x, y, z), rhs.GetValue(x, y, z));
        }
    }
}
