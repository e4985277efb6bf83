/*
 * Performance that writes a fixed bool into a global record, stored as 1 or 0, and then finishes
 * at once.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Bool Record To")]
public class ChangeBoolRecordTo : Performance
{
    public string RecordName;
    public bool NewValue;

    public override float LumpUpdate(float timePassed) {
        RecordsLibrary.GlobalSet(RecordName, NewValue);
        return timePassed;
    }
}
