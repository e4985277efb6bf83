/*
 * Hands the assigned folk's GameObject to the sibling Entity as its control root, and adds no
 * per-frame logic.
 */
using UnityEngine;

public class FolkControllerEntity : FolkController
{
	protected override void InnerAssignFolk (Folk newFolk)
	{
		Entity e = GetComponent<Entity> ();
		if (e == null) {
			Debug.LogWarning ("Expected an Entity.");
			return;
		}
		e.AssignControlRoot (newFolk.gameObject);
	}

	protected override void InnerUpdate ()
	{

	}
}
