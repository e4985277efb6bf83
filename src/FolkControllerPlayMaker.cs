/*
 * Writes the folk's GameObject into the sibling FSM's myFolk variable and registers itself as the
 * folk's controller. Folk-on-folk collisions then reach the FSM as a lastFolkCollidedWith value
 * plus an event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class FolkControllerPlayMaker : FolkController
{
	private PlayMakerFSM myFSM;

	protected override void InnerAssignFolk (Folk newFolk)
	{
		myFSM = GetComponent<PlayMakerFSM> ();
		if (myFSM == null) {
			Debug.LogWarning ("Expected an FSM.");
			return;
		}
		FsmGameObject fsmVar = myFSM.FsmVariables.GetFsmGameObject ("myFolk");
		if (fsmVar == null) {
			Debug.LogError ("State machine must have a myFolk variable.");
		} else {
			fsmVar.Value = newFolk.gameObject;
		}
		newFolk.MyController = this;
	}

	protected override void InnerUpdate ()
	{

	}

	/// <summary>
	/// Folk calls this only through MyController, which InnerAssignFolk sets after finding the FSM,
	/// so myFSM is assigned here.
	/// </summary>
	public override void RespondToCollisionWFolk (Folk folk)
	{
		FsmGameObject fsmVar = myFSM.FsmVariables.GetFsmGameObject ("lastFolkCollidedWith");
		if (fsmVar != null) {
			fsmVar.Value = folk.gameObject;
		} else {
			Debug.LogWarning ("Could not record last folk collided with.");
		}
		myFSM.SendEvent ("Collided with Folk");
	}
}
