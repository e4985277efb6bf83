/*
 * Holds the terrain settings for a planet type, such as materials, water level, gravity and
 * topsoil depth, and builds its noise module from the attached noise component using the inherited
 * seed.
 */
using UnityEngine;
using LibNoise;
using LibNoise.Unity;
using LibNoise.Unity.Generator;

public class WorldBaseTerrainDescription : PlanetType
{

    public NoiseModuleComponent noiseModuleComponent;

    public Material terrainMaterial;
    public Material terrainFillMaterial;

    public float waterLevel = 70f;
    public float gravity = 15f;
    public float topsoilDepth = 5f;

    public bool overrideWithRandomSeed;

    public float distanceCheckHack;

    public WorldBaseTerrainDescription()
        : base()
    {

    }

    // CONCRETE METHODS ========================================================
    public override ModuleBase RebuildNoise()
    {
        // When the flag is set, every rebuild stores a new seed from 0 to 29999 on the instance,
        // because the integer Range excludes its maximum.
        if (overrideWithRandomSeed)
            this.seed = UnityEngine.Random.Range(0, 30000);

        return noiseModuleComponent.GetModule(this.seed);
    }
}
