using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Conditions/Is Object Destroyed")]		// Main Root is "Ganesha" is defined elsewhere
public class IsObjectDestroyed : Condition {
	public GameObject ObjectToMonitor;
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		// Unity's == null is also true once the object is destroyed.
		return ObjectToMonitor == null;
	}
}
