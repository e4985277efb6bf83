/*
 * Base for components that drive a Folk. AssignFolk stores the folk and lets the subclass hook it
 * up. Start uses the inspector folk only if none was assigned earlier, and InnerUpdate runs only
 * once a folk is set.
 */
using UnityEngine;

public abstract class FolkController : MonoBehaviour
{
	public Folk manualFolkAssignment;

	public Folk MyFolk { get; private set; }

	void Start ()
	{
		if (MyFolk == null && manualFolkAssignment != null) {
			AssignFolk (manualFolkAssignment);
		}
        InnerStart();
	}

	void Update ()
	{
		if (MyFolk != null) {
			InnerUpdate ();
		}
	}

	public void AssignFolk (Folk newFolk)
	{
		MyFolk = newFolk;
		InnerAssignFolk (newFolk);
	}

	protected abstract void InnerAssignFolk (Folk newFolk);
    protected virtual void InnerStart () { }
    protected abstract void InnerUpdate ();

    public virtual void RespondToCollisionWFolk (Folk otherFolk) { }
}
