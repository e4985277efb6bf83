/*
 * Condition that measures the distance between the actors in roleOfFirst and roleOfSecond,
 * optionally ignoring chosen axes, and compares it with distanceToCompare using evalType.
 */
using UnityEngine;
using System.Collections.Generic;


public class DistanceBetween : Condition {
	public bool flattenX;
	public bool flattenY = true;
	public bool flattenZ;
	public string roleOfFirst;
	public string roleOfSecond;
	public float distanceToCompare = 1.0f;
	public IntEvalType evalType = IntEvalType.GreaterThan;
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		Vector3 difference = actors[roleOfFirst].MyTransform.position-actors[roleOfSecond].MyTransform.position;
		
		if (flattenX) difference.x = 0;
		// Y is flattened by default, so positions (0,5,0) and (3,0,4) give a difference of
		// (-3,5,-4), which becomes (-3,0,-4) with distance 5.
		if (flattenY) difference.y = 0;
		if (flattenZ) difference.z = 0;
		
		float distance = difference.magnitude;
		
		switch (evalType) {
			case IntEvalType.Equal:
				return (distance==distanceToCompare);
			case IntEvalType.GreaterThan:
				return (distance>distanceToCompare);
			case IntEvalType.LessThan:
				return (distance<distanceToCompare);
			case IntEvalType.GreaterThanOrEqual:
				return (distance>=distanceToCompare);
			case IntEvalType.LessThanOrEqual:
				return (distance<=distanceToCompare);
		}
		return false;
	}
}
