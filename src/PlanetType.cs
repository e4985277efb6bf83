/*
 * Subclasses build a noise module, and ApplyNoiseToPlanet hands a freshly built one, with radius,
 * scale and offset, to the PlanetInstance on the same object.
 */
using UnityEngine;

public abstract class PlanetType : MonoBehaviour
{
    public float baseRadius = 1f;
    public float noiseScale = 1f;
    public Vector3 noiseSampleOffset = Vector3.zero;
    public int seed = 1;
    public bool rebuildNow;
    private PlanetInstance planetInstance;
    protected leaves.ModuleDefn noiseModule;

    public abstract LibNoise.Unity.ModuleBase RebuildNoise();

    public void ApplyNoiseToPlanet()
    {
        if (planetInstance == null)
        {
            planetInstance = GetComponent<PlanetInstance>();
        }

        // Without a PlanetInstance nothing happens, and the lookup is tried again on the next
        // call.
        if (planetInstance != null)
        {
            planetInstance.ApplyNoiseModule(RebuildNoise(), baseRadius, noiseScale, noiseSampleOffset);
        }
    }

    void Update()
    {
        // Works as an inspector button, running one rebuild before the flag clears.
        if (rebuildNow == true)
        {
            ApplyNoiseToPlanet();
            rebuildNow = false;
        }
    }
}
