/*
 * Performance that, on each LumpUpdate, steers the SimpleMover on roleToMove toward targetActor
 * while detouring around actorToSideStep. It projects that actor onto the line from the mover
 * toward the target. When the actor is closer to the line than distanceToKeepWithSideStep, the
 * mover aims at a point that far from the actor on the line's side instead.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Ganesha - Performances/Chandramas/Simple Mover - Side Step Actor for Another")]		// Main Root is "Ganesha" is defined elsewhere
public class SimpleMoverSideStepOneActorForAnother: Performance {
	// publicly accessible data
	public string roleToMove = "me";
    public string actorToSideStep;
	public string targetActor;
	public float distanceToKeepWithSideStep = 2.0f;
	
	public bool moverWantsToFinish;
	
	// internal use variables
	SimpleMover simpleMover;
	public override void Init(Dictionary<string,Entity> actors) {
		base.Init(actors);
		simpleMover = Actors[roleToMove].gameObject.GetComponent<SimpleMover>();
	}
	
	public override float LumpUpdate(float timePassed) {
        Vector3 sideSteppingPosition = Actors[actorToSideStep].transform.position;
		Vector3 targetActorPosition = Actors[targetActor].transform.position;
        Vector3 desiredTargetMovePoint = targetActorPosition;
        Vector3 distanceBetweenTargetAndSideStepper = targetActorPosition - simpleMover.transform.position; 
        Vector3 distanceBetweenDirectionVectorAndSideStepper = sideSteppingPosition - simpleMover.transform.position;

		Vector3 distanceNormalised = distanceBetweenTargetAndSideStepper.normalized;
        // This is the projection of the side-stepped actor onto the infinite line through the
        // mover toward the target. It may fall behind the mover or past the target.
        Vector3 directionVector = Vector3.Dot(distanceBetweenDirectionVectorAndSideStepper, distanceNormalised) * distanceNormalised + simpleMover.transform.position;
        Vector3 sideDistance = directionVector - sideSteppingPosition;

        if (sideDistance.magnitude < distanceToKeepWithSideStep)
       	{
        	// With the mover at (0,0,0), target (10,0,0), side-stepped actor (5,0,1) and distance
        	// 2, sideDistance is (0,0,-1), so the move point becomes (5,0,-1).
        	desiredTargetMovePoint =  sideDistance.normalized * distanceToKeepWithSideStep + sideSteppingPosition;
        }
        else{
        	desiredTargetMovePoint =  targetActorPosition;
        }  
		
		simpleMover.TargetMovePoint = desiredTargetMovePoint;	
		// Passed on each update, alongside the new move point.
		simpleMover.WantsToFinishCurrentMotion = moverWantsToFinish;
		return timePassed;
	}
}
