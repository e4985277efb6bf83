/*
 * Returns a Perlin generator left entirely at library defaults, and the seed is not applied.
 */
using UnityEngine;

public class FlatPlanet : PlanetType
{
    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var p = new LibNoise.Unity.Generator.Perlin();
        return p;
    }
}
