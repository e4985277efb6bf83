using UnityEngine;
using System;
using System.Collections.Generic;
#region Entity Comparer

// This class provides some assistance in comparing two Entity guids.
// It is required by some of the data structures in the hash maps.
public class MyGuidComparer : IEqualityComparer<System.Guid>
{
    /// <summary>
    /// Same result as the default Guid equality.
    /// </summary>
    public bool Equals(System.Guid x, System.Guid y)
    {
        // This is just a cursory check.
        return(x == y);
    }
    
    /// <summary>
    /// Uses the Guid's own hash, which keeps it consistent with Equals.
    /// </summary>
    public int GetHashCode(System.Guid obj)
    {
        return obj.GetHashCode();
    }
}
#endregion

#region String Comparer
// Same as above but for strings, can't remember why they are different, you're probably asking yourself the same
// question right now.
public class MyStringComparer : IEqualityComparer<string>
{
    /// <summary>
    /// Ordinal and case-sensitive, like the default string equality.
    /// </summary>
    public bool Equals(string x, string y)
    {
        // This is just a cursory check.
        return(x == y);
    }
    
    /// <summary>
    /// A null string throws here, but Dictionary rejects null keys before hashing them.
    /// </summary>
    public int GetHashCode(string obj)
    {
        return obj.GetHashCode();
    }
}
#endregion
