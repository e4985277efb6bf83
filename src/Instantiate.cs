/*
 * Performance that spawns a copy of PrefabToInstantiate, at Location's position and rotation when
 * Location is set and with the prefab's own placement otherwise, and then completes in the same
 * update.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Create Destroy Open/Instantiate")]
public class Instantiate : Performance
{
    public GameObject PrefabToInstantiate;
    public Transform Location;

    public override float LumpUpdate(float timePassed)
    {   
        if(Location != null)
            UnityEngine.Object.Instantiate(PrefabToInstantiate, Location.position, Location.rotation);
        else
            UnityEngine.Object.Instantiate(PrefabToInstantiate);

        return timePassed;
    }
}
