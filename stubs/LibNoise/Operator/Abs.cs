// Stand-in for LibNoise.Unity's Abs: the absolute value of a module.
namespace LibNoise.Unity.Operator
{
    public class Abs : ModuleBase
    {
        private ModuleBase source;

        public Abs()
        {
        }

        public Abs(ModuleBase source)
        {
            this.source = source;
        }

        public override double GetValue(double x, double y, double z)
        {
            return System.Math.Abs(source.GetValue(x, y, z));
        }
    }
}
