/*
 * Returns a Billow generator at frequency freq, while the seed and every other setting keep
 * library defaults.
 */
using UnityEngine;

public class FluffyLeavesPlanet : PlanetType
{
    public float freq = 0.1f;

    public override LibNoise.Unity.ModuleBase RebuildNoise()
    {
        var bg = new LibNoise.Unity.Generator.Billow();
        bg.Frequency = freq;
        return bg;
    }
}
