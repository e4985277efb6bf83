/*
 * Condition that reads Unity Input for keyCode in the state selected by keyStateType: pressed this
 * frame, released this frame, or held down.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Conditions/Key Pressed")]		// Main Root is "Ganesha" is defined elsewhere
public class KeyPressed : Condition {
	public KeyStateType keyStateType = KeyStateType.JustPressed;
	public KeyCode keyCode = KeyCode.Escape;
	
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		if (keyStateType == KeyStateType.JustPressed) {
			if (Input.GetKeyDown(keyCode)) return true;
		}
		if (keyStateType == KeyStateType.JustReleased) {
			if (Input.GetKeyUp(keyCode)) return true;	
		}
		if (keyStateType == KeyStateType.IsDown) {
			if (Input.GetKey(keyCode)) return true;
		}
		// Also the result for any keyStateType other than these three.
		return false;
	}
}
