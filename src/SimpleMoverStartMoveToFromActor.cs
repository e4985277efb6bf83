/*
 * Performance that, on each LumpUpdate, sets the SimpleMover's target on the line from the actor
 * in relativeActorsRole through the mover. The target lies distanceBetween beyond either the mover
 * or that actor, with flagged axes removed from the direction.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Ganesha - Performances/Chandramas/Simple Mover - Move to Actor")]		// Main Root is "Ganesha" is defined elsewhere
public class SimpleMoverStartMoveToFromActor: Performance {
	// publicly accessible data
	public string roleToMove = "me";
	public string relativeActorsRole;
	public float distanceBetween = 2.0f;
	public bool distanceIsRelativeToCurrentPosition = true;
	public bool flattenX = false;
	public bool flattenY = true;
	public bool flattenZ = false;
	
	public bool moverWantsToFinish;
	
	// internal use variables
	SimpleMover simpleMover;
	public override void Init(Dictionary<string,Entity> actors) {
		base.Init(actors);
		simpleMover = Actors[roleToMove].gameObject.GetComponent<SimpleMover>();
	}
	
	public override float LumpUpdate(float timePassed) {
		Vector3 relativeSpot = Actors[relativeActorsRole].transform.position;
		
		Vector3 newDirection = simpleMover.transform.position-relativeSpot;	// using new coords
		
		// check and reduce dimensions on request
		if (flattenX) newDirection.x = 0;
		if (flattenY) newDirection.y = 0;
		if (flattenZ) newDirection.z = 0;
		
		newDirection.Normalize();
		newDirection *= distanceBetween;
		Vector3 newMovePoint = new Vector3();
		// With the mover at (3,5,4), the actor at (0,0,0), Y flattened and distance 2, the
		// direction is (1.2,0,1.6). Relative to the mover the target is (4.2,5,5.6). Otherwise it
		// is (1.2,0,1.6), which takes the other actor's height.
		if (distanceIsRelativeToCurrentPosition) {
			newMovePoint = simpleMover.transform.position+newDirection;
		}
		else {
			// A negative distanceBetween places the point on the far side, toward or past the
			// other actor.
			newMovePoint = relativeSpot+newDirection;
		}
		simpleMover.TargetMovePoint = newMovePoint;

		simpleMover.WantsToFinishCurrentMotion = moverWantsToFinish;
		return timePassed;
	}
}
