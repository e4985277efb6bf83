/*
 * Performance that, during Init, finds the AnimationHandler on the actor filling
 * animationHandlerRole. On each LumpUpdate it asks that handler to play animationClipName with the
 * chosen playMode.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Chandramas/Animation - Play Clip")]		// Main Root is "Ganesha" is defined elsewhere
public class AnimationPlayClip : Performance {
	// publicly accessible data
	public string animationHandlerRole = "me";
	public string animationClipName = "clip name";
	public PlayMode playMode = PlayMode.StopAll;
	
	// internal use variables
	AnimationHandler _AnimationHandler;
	
	public override void Init(Dictionary<string, Entity> actors) {
		base.Init(actors);
		_AnimationHandler = Actors[animationHandlerRole].gameObject.GetComponent<AnimationHandler>();
		if (_AnimationHandler == null) {
			// Init fails here, so LumpUpdate can call _AnimationHandler without checking for null.
			throw new System.Exception("The indicated actor is not an AnimationHandler. This is required.");
		}
	}
	
	public override float LumpUpdate(float timePassed) {

		_AnimationHandler.PlayClip(animationClipName, playMode);
		return timePassed;
	}
}
