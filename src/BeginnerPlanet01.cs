/*
 * Builds a single-octave Perlin height field at a frequency of about 0.01, using the inherited
 * seed, then scales it by 40 with no bias.
 */
using UnityEngine;

public class BeginnerPlanet01 : PlanetType
{
    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var p = new LibNoise.Unity.Generator.Perlin();
        p.Frequency = 0.009999999776482582;
        p.Lacunarity = 1;
        p.OctaveCount = 1;
        p.Persistence = 1;
        p.Seed = seed;

        var s = new LibNoise.Unity.Operator.ScaleBias(40, 0, p);
        return s;
    }
}
