using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Bool Record Toggle")]
public class ChangeBoolRecordToggle : Performance 
{
    public string Record;
    
    public override float LumpUpdate(float timePassed)
    {
        // Any value other than 1 reads as false and so flips to 1. A missing record reads as 0 and
        // so is set to 1.
        RecordsLibrary.GlobalSet(Record, !RecordsLibrary.GlobalValueOfBool(Record));
        return timePassed;
    }
}
