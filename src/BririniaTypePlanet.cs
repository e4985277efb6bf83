/*
 * Builds the one LibNoise generator that n selects in the inspector, copies across only the
 * tunable fields that generator uses, and returns it without any scaling.
 */
using UnityEngine;

public class BririniaTypePlanet : PlanetType
{
    public enum NoiseType
    {
        Billow,
        Checkerboard,
        Const,
        Cylinders,
        Perlin,
        RidgedMulti,
        Spheres,
        Voronoi
    };
    /// <summary>
    /// Selects which case RebuildNoise takes, and a value outside the enum falls to the default
    /// case, which yields null.
    /// </summary>
    public NoiseType n;
    /// <summary>
    /// Shared by every case that has a frequency, while Checker and Const ignore it.
    /// </summary>
    public float noiseFrequency = 1;
    public float noiseLacunarity = 1;
    public int noiseOctave = 1;
    public float noisePersistence = 1;
    /// <summary>
    /// Used instead of the inherited seed field, and only Billow, Perlin, RidgedMulti and Voronoi
    /// read it.
    /// </summary>
    public int noiseSeed = 1;
    /// <summary>
    /// Read only by the Const case.
    /// </summary>
    public float constNoiseValue = 1;

    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        switch (n)
        {
        case NoiseType.Billow:
            {
                var bg = new LibNoise.Unity.Generator.Billow();
                bg.Frequency = noiseFrequency;
                bg.Lacunarity = noiseLacunarity;
                bg.OctaveCount = noiseOctave;
                bg.Persistence = noisePersistence;
                bg.Seed = noiseSeed;
                return bg;
            }
        case NoiseType.Checkerboard:
            {
                // Checker takes none of the tunable fields, so its pattern is fixed.
                return new LibNoise.Unity.Generator.Checker();
            }
        case NoiseType.Const:
            {
                var cg = new LibNoise.Unity.Generator.Const();
                cg.Value = constNoiseValue;
                return cg;
            }
        case NoiseType.Cylinders:
            {
                // Cylinders and Spheres read only the frequency.
                var cg = new LibNoise.Unity.Generator.Cylinders();
                cg.Frequency = noiseFrequency;
                return cg;
            }
        case NoiseType.Perlin:
            {
                var pg = new LibNoise.Unity.Generator.Perlin();
                pg.Frequency = noiseFrequency;
                pg.Lacunarity = noiseLacunarity;
                pg.OctaveCount = noiseOctave;
                pg.Persistence = noisePersistence;
                pg.Seed = noiseSeed;
                return pg;
            }
        case NoiseType.RidgedMulti:
            {
                // RidgedMultifractal gets no persistence setting, so noisePersistence has no
                // effect here.
                var rmg = new LibNoise.Unity.Generator.RidgedMultifractal();
                rmg.Frequency = noiseFrequency;
                rmg.Lacunarity = noiseLacunarity;
                rmg.OctaveCount = noiseOctave;
                rmg.Seed = noiseSeed;
                return rmg;
            }
        case NoiseType.Spheres:
            {
                var sg = new LibNoise.Unity.Generator.Spheres();
                sg.Frequency = noiseFrequency;
                return sg;
            }
        case NoiseType.Voronoi:
            {
                // Voronoi reads only frequency and seed, and its other settings keep the library
                // defaults.
                var vg = new LibNoise.Unity.Generator.Voronoi();
                vg.Frequency = noiseFrequency;
                vg.Seed = noiseSeed;
                return vg;
            }
        default:
            return null;
        }
    }
}
