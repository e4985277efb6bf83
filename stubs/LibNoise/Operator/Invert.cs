// Stand-in for LibNoise.Unity's Invert: a module's value with its sign flipped.
namespace LibNoise.Unity.Operator
{
    public class Invert : ModuleBase
    {
        private ModuleBase source;

        public Invert()
        {
        }

        public Invert(ModuleBase source)
        {
            this.source = source;
        }

        public override double GetValue(double x, double y, double z)
        {
            return -source.GetValue(x, y, z);
        }
    }
}
