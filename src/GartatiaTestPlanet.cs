/*
 * Adds a single-octave Perlin field and a Voronoi field, both at a frequency of about 0.01 with
 * the inherited seed, weighted by perlinScale and voronoiScale.
 */
using UnityEngine;

public class GartatiaTestPlanet : PlanetType
{
    public float perlinScale = 40.0f;
    public float voronoiScale = 10.0f;

    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var p = new LibNoise.Unity.Generator.Perlin();
        p.Frequency = 0.009999999776482582;
        p.Lacunarity = 1;
        p.OctaveCount = 1;
        p.Persistence = 1;
        p.Seed = seed;

        var v = new LibNoise.Unity.Generator.Voronoi();
        v.Frequency = 0.009999999776482582;
        v.Seed = seed;

        var sb = new LibNoise.Unity.Operator.ScaleBias(perlinScale, 0, p);
        var sf = new LibNoise.Unity.Operator.ScaleBias(voronoiScale, 0, v);

        // With the default weights, Perlin 0.5 and Voronoi 0.3 give 20 + 3 = 23.
        var add = new LibNoise.Unity.Operator.Add(sb, sf);
        return add;
    }
}
