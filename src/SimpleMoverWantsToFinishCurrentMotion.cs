using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Conditions/Chandramas/Simple Mover - Wants to Finish")]		// Main Root is "Ganesha" is defined elsewhere
public class SimpleMoverWantsToFinishCurrentMotion : Condition {
	// publicly accessible data
	public string simpleMoverRole = "me";
	
	// internal use variables
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		SimpleMover aSM = actors[simpleMoverRole].gameObject.GetComponent<SimpleMover>();
		// Reads the flag that the Simple Mover move performances set from moverWantsToFinish.
		return aSM.WantsToFinishCurrentMotion;
	}
}
