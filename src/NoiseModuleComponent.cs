using UnityEngine;
using LibNoise.Unity;
using LibNoise.Unity.Generator;

/// <summary>
/// Noise settings set on an object in the scene. GetModule builds the noise for a seed, so one
/// component can shape several planets differently.
/// </summary>
public class NoiseModuleComponent : MonoBehaviour
{
    public double frequency = 1;
    public double lacunarity = 2;
    public double persistence = 0.5;
    public int octaves = 6;
    public QualityMode quality = QualityMode.Standard;

    public ModuleBase GetModule(int seed)
    {
        return new Perlin(frequency, lacunarity, persistence, octaves, seed, quality);
    }
}
