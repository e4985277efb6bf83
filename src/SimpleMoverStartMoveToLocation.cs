/*
 * Performance that, on each LumpUpdate, sets the SimpleMover's TargetMovePoint from
 * newTargetLocation and passes on moverWantsToFinish. The location is read either as a world
 * position or as an offset from the mover's current position.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Ganesha - Performances/Chandramas/Simple Mover - Move to Location")]		// Main Root is "Ganesha" is defined elsewhere
public class SimpleMoverStartMoveToLocation: Performance {
	// publicly accessible data
	public string roleToMove = "me";
	public Vector3 newTargetLocation = Vector3.zero;
	public bool locationIsRelativeToCurrentPosition;
	
	public bool moverWantsToFinish;
	
	// internal use variables
	SimpleMover simpleMover;
	public override void Init(Dictionary<string,Entity> actors) {
		base.Init(actors);
		simpleMover = Actors[roleToMove].gameObject.GetComponent<SimpleMover>();
	}
	
	public override float LumpUpdate(float timePassed) {
		if (locationIsRelativeToCurrentPosition) {
			// Recomputed from the mover's position on each call. For example, offset (0,0,1) for a
			// mover at (2,0,2) gives a target of (2,0,3).
			simpleMover.TargetMovePoint = simpleMover.transform.position+newTargetLocation;
		}
		else {
			simpleMover.TargetMovePoint = newTargetLocation;
		}
		
		simpleMover.WantsToFinishCurrentMotion = moverWantsToFinish;
		return timePassed;
	}
}
