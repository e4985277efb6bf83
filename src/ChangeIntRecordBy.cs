/*
 * Performance that adds NewValue to a global int record, where a missing record reads as 0, so 5
 * plus 3 gives 8.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Int Record By")]
public class ChangeIntRecordBy : Performance {
    public string Record;
    public int NewValue;
    
    public override float LumpUpdate(float timePassed)
    {
        RecordsLibrary.GlobalSet(Record, RecordsLibrary.GlobalValueOfInt(Record) + NewValue);
        return timePassed;
    }
}
