// Stand-in for LibNoise.Unity's Clamp: a module's value held between a minimum and a maximum.
namespace LibNoise.Unity.Operator
{
    public class Clamp : ModuleBase
    {
        private ModuleBase source;
        private double minimum = -1;
        private double maximum = 1;

        public Clamp()
        {
        }

        public Clamp(double minimum, double maximum, ModuleBase source)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            this.source = source;
        }

        public override double GetValue(double x, double y, double z)
        {
            return System.Math.Min(System.Math.Max(source.GetValue(x, y, z), minimum), maximum);
        }
    }
}
