/*
 * Condition that is true when the SimpleMover on the actor in simpleMoverRole is within
 * nearnessThreshold of its TargetMovePoint, ignoring any flagged axes.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Conditions/Chandramas/Simple Mover - Near Target")]		// Main Root is "Ganesha" is defined elsewhere
public class SimpleMoverNearTarget : Condition {
	// publicly accessible data
	public string simpleMoverRole = "me";
	public float nearnessThreshold = 0.2f;
	public bool flattenX = false;
	public bool flattenY = true;
	public bool flattenZ = false;
	
	// internal use variables
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		SimpleMover aSM = actors[simpleMoverRole].gameObject.GetComponent<SimpleMover>();
		Vector3 difference = aSM.TargetMovePoint-aSM.transform.position;

		if (flattenX) difference.x = 0;
		if (flattenY) difference.y = 0;
		if (flattenZ) difference.z = 0;
		// Y is flattened by default, so an offset of (0.1, 3, 0) measures 0.1 and counts as near
		// despite the height gap.
		return (difference.magnitude<=nearnessThreshold);
	}
}
