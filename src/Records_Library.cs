/*
 * Tree of record libraries, each holding named int records. A name is a slash path: every segment
 * before the last selects a child library, created on demand, and the last segment names the
 * record. Bools are stored as 1 or 0 and read as "equals 1". A static root backs the Global
 * methods. Reading a missing record gives 0 without adding it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class RecordsLibrary
{
    /// <summary>
    /// Child libraries keyed by path segment; LookUpLib adds any that a path passes through, even
    /// during a read.
    /// </summary>
    private Dictionary<string, RecordsLibrary> _childLibs = new Dictionary<string, RecordsLibrary>();

    private Dictionary<string, int> _records = new Dictionary<string, int>();

    #region Global access methods
    //A generic access is made available throughout the application in the global namespace. 
    private static RecordsLibrary globalRecord = new RecordsLibrary();

    public static int GlobalValueOfInt(string record)
    {
        return globalRecord.LookUp(record);
    }
    
    public static bool GlobalValueOfBool(string record)
    {
        // Only exactly 1 reads as true; 2 or -1 read as false.
        return globalRecord.LookUp(record) == 1;
    }

    public static bool GlobalContains(string record)
    {
        try{
            // Contains can leave empty child libraries behind for the path's segments.
            return globalRecord.Contains(record);
        }
        catch(RecordNotFoundException) {
            return false;
        }
    }

    /// <summary>
    /// Same path handling as the instance Set, applied to the global root directly.
    /// </summary>
    public static void GlobalSet(string record, int val)
    {
        string recordByItself;
        RecordsLibrary library = globalRecord.LookUpLib(record, out recordByItself);
        library.SetRecord(recordByItself, val);
    }

    public static void GlobalSet(string record, bool val)
    {
        globalRecord.Set(record, val ? 1 : 0);
    }
    #endregion
    
    #region Read/Write (Relative Localisation)
    public int ValueOfInt(string record)
    {
        return LookUp(record);
    }
    
    public bool ValueOfBool(string record)
    {
        return LookUp(record) == 1;
    }

    public bool Contains(string record)
    {
        try{
            string recordByItself;
            // Checks only the final library, so "a/b" is false when library a exists but holds no
            // record b.
            return LookUpLib(record, out recordByItself)._records.ContainsKey(recordByItself);
        }
        catch(RecordNotFoundException) {
            return false;
        }
    }
    
    public void Set(string record, int val)
    {
        string recordByItself;
        RecordsLibrary library = LookUpLib(record, out recordByItself);
        library.SetRecord(recordByItself, val);
    }

    public void Set(string record, bool val)
    {
        Set (record, val ? 1 : 0);
    }
    #endregion

    #region Internal Recursive Machinery
    /// <summary>
    /// Overwrites an existing name and adds a new one otherwise.
    /// </summary>
    protected void SetRecord(string record, int val)
    {
        if(_records.ContainsKey(record)) {
            _records[record] = val;
        } else {
            _records.Add(record, val);
        }
    }

    protected int LookUp(string lookUpString)
    {
        string record;
        RecordsLibrary library = LookUpLib(lookUpString, out record);
        return library.LookUpRecord(record);
    }

    protected int LookUpRecord(string recordName)
    {
        // An absent name reads as 0, without adding the record.
        int val;
        _records.TryGetValue(recordName, out val);
        return val;
    }

    /// <summary>
    /// Splits at the first slash and recurses: "game/level/score" goes to child "game", then to its
    /// child "level", and returns that library with recordByItself set to "score".
    /// </summary>
    protected RecordsLibrary LookUpLib(string lookUpString, out string recordByItself)
    {
        if(lookUpString.Contains("/")) {
            int indexOfFirstSep = lookUpString.IndexOf('/');
            string childLib = lookUpString.Substring(0, indexOfFirstSep);
            string remainder = lookUpString.Substring(indexOfFirstSep+1);
            if(_childLibs.ContainsKey(childLib)) {
                try {
                    return _childLibs[childLib].LookUpLib(remainder, out recordByItself);
                } catch (RecordNotFoundException ex) {
                    // Rewraps a deeper failure and appends this level's segment after a literal
                    // backslash-n.
                    throw new RecordNotFoundException(ex.ToString() + "\\n" + childLib + " was okay");
                }
            } else {
                _childLibs.Add(childLib, new RecordsLibrary());
                return _childLibs[childLib].LookUpLib(remainder, out recordByItself);
            }
        } else {
            // Both branches return this library with the name unchanged, so the caller decides
            // what a missing record means.
            if(_records.ContainsKey(lookUpString)) {
                recordByItself = lookUpString;
                return this;
            } else {
                // A missing record is not added here: SetRecord adds it, and a read gives 0.
                recordByItself = lookUpString;
                return this; 
            }
        }
    }

    #endregion
}

/// <summary>
/// Caught by Contains and GlobalContains, and rewrapped once per nesting level by LookUpLib.
/// </summary>
public class RecordNotFoundException : System.Exception
{
    public RecordNotFoundException(string exceptionText) : base(exceptionText) {}
}
