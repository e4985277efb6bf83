// Stand-in for LibNoise.Unity's Exponent: a module's value bent by an exponent.
namespace LibNoise.Unity.Operator
{
    public class Exponent : ModuleBase
    {
        private ModuleBase source;
        private double exponent = 1;

        public Exponent()
        {
        }

        public Exponent(double exponent, ModuleBase source)
        {
            this.exponent = exponent;
            this.source = source;
        }

        public override double GetValue(double x, double y, double z)
        {
            // -1..1 is taken to 0..1, raised to the exponent and taken back, so it keeps its range.
            double v = (source.GetValue(x, y, z) + 1) / 2;
            return System.Math.Pow(System.Math.Abs(v), exponent) * 2 - 1;
        }
    }
}
