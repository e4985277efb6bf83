/*
 * Sums a Perlin generator and a Voronoi generator, each scaled by its own factor and lifted by
 * 0.5, while seeds and other settings stay at library defaults.
 */
using UnityEngine;

public class EarthTypePlanet : PlanetType
{
    public float perlinFreq = 0.1f;
    public float perlinScale = 0.4f;
    public float voronoiFreq = 0.1f;
    public float voronoiScale = 0.1f;

    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var pg = new LibNoise.Unity.Generator.Perlin();
        pg.Frequency = perlinFreq;

        var vg = new LibNoise.Unity.Generator.Voronoi();
        vg.Frequency = voronoiFreq;

        var sbpg = new LibNoise.Unity.Operator.ScaleBias(perlinScale, 0.50, pg);
        var sbvg = new LibNoise.Unity.Operator.ScaleBias(voronoiScale, 0.50, vg);

        // With the default fields, Perlin 0.5 and Voronoi 0 give 0.7 + 0.5 = 1.2.
        var sadd = new LibNoise.Unity.Operator.Add(sbpg, sbvg);

        return sadd;
    }
}
