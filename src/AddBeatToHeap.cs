/*
 * Performance that, when run, puts its assigned beat onto the active Lump's beat heap and then
 * finishes at once.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Internal/Add Beat to Heap")]
public class AddBeatToHeap : Performance
{
    public BeatRoot beatToAdd;
    
    public override float LumpUpdate(float timePassed)
    {
        if(beatToAdd != null) {
            Lump.AddBeatToHeap(beatToAdd);
        }
        
        return timePassed;     
    }
}
