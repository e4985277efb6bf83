// Stand-in for LibNoise.Unity's ModuleBase: a noise module, sampled at a point in space.
using UnityEngine;

namespace LibNoise.Unity
{
    public abstract class ModuleBase
    {
        public abstract double GetValue(double x, double y, double z);

        public double GetValue(Vector3 coordinate)
        {
            return GetValue(coordinate.x, coordinate.y, coordinate.z);
        }
    }
}
