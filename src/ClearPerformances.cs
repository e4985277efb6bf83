/*
 * Performance that clears every underway performance; because the list is then empty, the manager
 * never queues this one's Next entries.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Internal/Clear Performances")]
public class ClearPerformances : Performance
{
    public override float LumpUpdate(float timePassed)
    {
        Lump.ClearAllPerformances();
        return timePassed;     
    }
}
