// Stand-in for LibNoise.Unity's Scale: a module sampled at coordinates multiplied per axis.
namespace LibNoise.Unity.Operator
{
    /// <summary>
    /// A scale factor of 0 on an axis samples the source only at that axis's zero.
    /// </summary>
    public class Scale : ModuleBase
    {
        private ModuleBase source;
        private double scaleX;
        private double scaleY;
        private double scaleZ;

        public Scale(double x, double y, double z, ModuleBase source)
        {
            scaleX = x;
            scaleY = y;
            scaleZ = z;
            this.source = source;
        }

        public override double GetValue(double x, double y, double z)
        {
            return source.GetValue(x * scaleX, y * scaleY, z * scaleZ);
        }
    }
}
