/*
 * Builds the same single-octave Perlin field scaled by 40, but seeds it with a fixed 2, so the
 * inherited seed field has no effect.
 */
using UnityEngine;

public class BeginnerPlanet01BG : PlanetType
{
    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var p = new LibNoise.Unity.Generator.Perlin();
        p.Frequency = 0.009999999776482582;
        p.Lacunarity = 1;
        p.OctaveCount = 1;
        p.Persistence = 1;
        p.Seed = 2;

        var s = new LibNoise.Unity.Operator.ScaleBias(40, 0, p);
        return s;
    }
}
