/*
 * Builds a Voronoi cell pattern at a frequency of about 0.01 from the inherited seed, then scales
 * it by 40 with no bias.
 */
using UnityEngine;

public class CameraTestPlanet : PlanetType
{
    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var v = new LibNoise.Unity.Generator.Voronoi();
        v.Frequency = 0.009999999776482582;
        v.Seed = seed;

        var s = new LibNoise.Unity.Operator.ScaleBias(40, 0, v);
        return s;
    }
}
