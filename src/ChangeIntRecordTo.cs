/*
 * Performance that overwrites a global int record with NewValue, creating the record if it is
 * absent, and then finishes.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Int Record To")]
public class ChangeIntRecordTo : Performance {
    public string Record;
    public int NewValue;
    
    public override float LumpUpdate(float timePassed)
    {
        RecordsLibrary.GlobalSet(Record, NewValue);
        return timePassed;
    }
}
