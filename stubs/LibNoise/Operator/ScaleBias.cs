// Stand-in for LibNoise.Unity's ScaleBias: a module's value times a scale plus a bias.
namespace LibNoise.Unity.Operator
{
    public class ScaleBias : ModuleBase
    {
        private ModuleBase source;
        private double scale;
        private double bias;

        public ScaleBias(double scale, double bias, ModuleBase source)
        {
            this.scale = scale;
            this.bias = bias;
            this.source = source;
        }

        public override double GetValue(double x, double y, double z)
        {
            return source.GetValue(x, y, z) * scale + bias;
        }
    }
}
