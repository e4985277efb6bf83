/*
 * Produces a sky shell around a world: a full ring of bands with one segment per world cell,
 * reaching from thicknessDown below the terrain's base radius to thicknessUp above it. UV1 y is
 * rewritten as a gradient between base radius plus gradStart and base radius plus gradEnd.
 * WorldSkyInstantiator attaches or reuses this producer and builds a static object from it.
 */
using UnityEngine;

public class WorldSky : MeshProducer
{
    const float SKY_RING_THICKNESS = 10;
    const float ATMOS_BLEND = 40;
    
    Rings rings;
    OverrideUV1ysByDistance uvOverride;

    public float thicknessDown = 70;
    public float thicknessUp = 120;

    public float gradStart = 10;
    public float gradEnd = 52;

    public float cloudStartStart = 147;
    public float cloudStartEnd = 172;

    public WorldInstance WorldInstance { get; set; }

    public override MeshMaker CreateMeshMaker()
    {
        // The band count truncates: 70 down and 120 up give 190 / 10 = 19 bands.
        rings = new Rings(
            WorldInstance.NumCells,
            WorldInstance.terrainDescription.baseRadius - thicknessDown,
            SKY_RING_THICKNESS,
            (int)((thicknessUp + thicknessDown)/SKY_RING_THICKNESS)
        );

        // Distances are measured from the world origin, matching the ring centre.
        uvOverride = new OverrideUV1ysByDistance(rings,
            Vector3.zero,
            WorldInstance.terrainDescription.baseRadius + gradStart,
            WorldInstance.terrainDescription.baseRadius + gradEnd
            );

        return uvOverride;
    }
}

public class WorldSkyInstantiator : MeshInstantiator
{
    public WorldSky worldSky;
    public WorldInstance worldInstance;

    public void Clear()
    {
        if (InstanceGameObject != null)
        {
            // DestroyImmediate removes the built object at once rather than at the end of the
            // frame.
            DestroyImmediate(InstanceGameObject);
        }
    }

    public void BuildIt(WorldInstance wi)
    {
        worldInstance = wi;
        // An existing producer is reused, so repeated builds do not add more components.
        if (worldSky == null)
        {
            worldSky = gameObject.AddComponent<WorldSky>();
        }

        worldSky.WorldInstance = wi;

        meshProducer = worldSky;
        Init();
        InstanceGameObject.isStatic = true;
        
    }
}
