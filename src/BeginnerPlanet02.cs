/*
 * Builds a three-octave Perlin field scaled by 40, where lacunarity 1 and persistence 1 keep every
 * octave at the same frequency and weight.
 */
using UnityEngine;

public class BeginnerPlanet02 : PlanetType
{
    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var p = new LibNoise.Unity.Generator.Perlin();
        p.Frequency = 0.009999999776482582;
        p.Lacunarity = 1;
        p.OctaveCount = 3;
        p.Persistence = 1;
        p.Seed = seed;

        var s = new LibNoise.Unity.Operator.ScaleBias(40, 0, p);
        return s;
    }
}
