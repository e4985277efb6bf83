/*
 * Performance that pauses the editor through Debug.Break and then completes at once.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Debug Break")]
public class DebugBreak : Performance
{
    public override float LumpUpdate(float timePassed)
    {
        Debug.Break();
        return timePassed;     
    }
}
