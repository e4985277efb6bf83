/*
 * Delegates building the noise to the assigned component and passes it the inherited seed.
 */
using UnityEngine;

public class NMCBasedPlanet : PlanetType
{
    public NoiseModuleComponent noiseModuleComponent;

    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        return noiseModuleComponent.GetModule(seed);
    }
}
