/*
 * Condition that is true when roleOne and roleTwo map to the same Entity, compared with ==.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Conditions/Key Pressed")]		// Main Root is "Ganesha" is defined elsewhere
public class EntitiesEqual : Condition {
	public string roleOne = string.Empty;
	public string roleTwo = string.Empty;
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		return actors[roleOne] == actors[roleTwo];
	}
}
