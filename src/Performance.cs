using UnityEngine;
using System.Collections.Generic;

// Add an empty Beat option to the component selection list when adding components.
[AddComponentMenu("Ganesha - Performances/Null Performance")]
public class Performance : MonoBehaviour
{
    #region Member Data
    /// <summary>
    /// A LumpUpdate result below 0 means still running. 0 or more means finished, and then the
    /// performances in Next start with the same actors.
    /// </summary>
    private bool _completed;
    protected Beat _owningBeat;
    private Dictionary<string, Entity> _actors;

// This contains a list of beats subsequent to this one. 
public List<Performance> Next = new List<Performance>();
    #endregion

// 二 As I. Input

    // The completed variable is the only property that needs to be externally settable.
    public virtual bool Completed {
        get {
            return _completed;
        }
        set {
            _completed = value;
        }
    }

    // Required by the BeatManager so that it can check for the correct engagement of an Entity in a second Beat.
    public Beat OwningBeat {
        get {
            return _owningBeat;
        }
        
        set {
            _owningBeat = value;
        }
    }
	
// 二 As II. Provisions of Performance
     public Dictionary<string, Entity> Actors {
         get {
             return _actors;
         }
     }    
    
    /// <summary>
    /// The base returns 0, so a plain Performance finishes on its first update.
    /// </summary>
    public virtual float LumpUpdate(float timePassed)
    {
        return 0.0f;
    }

	/* Upon a performances being created, you may want to pass some values or set internal state before a performance
	 * begins; you can do that with this initailisation.
	 */
	public virtual void Init(Dictionary<string, Entity> actors)
	{
        // Subclasses that override Init must call the base, or Actors stays null.
        _actors = actors;
	}

	// This method allows for setting of completed.
    public virtual void SetCompletedRecursive(bool completeOrNot)
    {
        // Follows Next recursively, so a cycle in Next would recurse without end.
        _completed = completeOrNot;
        
        for(int i = 0; i < Next.Count; i++) {
            Next[i].SetCompletedRecursive(completeOrNot);
        }
    }
    
    // 二 As III. Editor only methods
    #region Editor only callbacks
    public virtual void EnsureChildrenAreCorrect()
    {
        if(Next == null) {
            return;
        }

        // Each direct child's first Performance is added to Next, in transform order.
        foreach(Transform ts in transform) {
            Performance perf = ts.gameObject.GetComponent<Performance>();
            if(perf != null && !Next.Contains(perf)) {
                Next.Add(perf);
            }
        }

        // Entries that are null or no longer direct children are dropped. Each kept entry then
        // corrects its own children.
        for(int i = 0; i < Next.Count; i++) { // This cleanup is a pain.
            if(Next[i] == null || Next[i].transform.parent != transform) {  // decrement the counter.
                Next.RemoveAt(i);
                i--;
            } else {
                Next[i].EnsureChildrenAreCorrect();
            }
        }
    }
    #endregion
}
