/*
 * Performance that empties the active Lump's beat heap and then completes in the same update.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Internal/Clear Beat Heap")]
public class ClearBeatHeap : Performance
{
    public override float LumpUpdate(float timePassed)
    {
        Lump.ClearAllBeatsFromHeap();
        return timePassed;     
    }
}
