/*
 * Component that writes a fixed int into a global record once, at Start.
 */
using UnityEngine;

public class RecordSetter : MonoBehaviour {
    public string RecordName;
    public int ValueToSet;

    void Start () {
        RecordsLibrary.GlobalSet(RecordName, ValueToSet);
    }
    
    void Update () {
        
    }
}
