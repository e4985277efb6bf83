// Stand-in for LibNoise.Unity's Const: the same value everywhere.
namespace LibNoise.Unity.Generator
{
    public class Const : ModuleBase
    {
        public double Value { get; set; }

        public Const()
        {
        }

        public Const(double value)
        {
            Value = value;
        }

        public override double GetValue(double x, double y, double z)
        {
            return Value;
        }
    }
}
