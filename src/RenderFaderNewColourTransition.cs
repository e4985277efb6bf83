/*
 * Performance that, during Init, finds the RenderFader on the actor in renderFaderRole. On each
 * LumpUpdate it starts a transition to newColour lasting time.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Agni/Render Fader New Colour")]		// Main Root is "Ganesha" is defined elsewhere
public class RenderFaderNewColourTransition: Performance {
	// publicly accessible data
	public string renderFaderRole = "me";
	public float time = 1.0f;
	public Color newColour = Color.white;
	
	// internal use variables
	RenderFader _renderFader;
	public override void Init(Dictionary<string,Entity> actors) {
		base.Init(actors);
		// A missing role throws with this object's name in the message. A role whose actor has no
		// RenderFader leaves _renderFader null.
		if (actors.ContainsKey(renderFaderRole)) {
			_renderFader = Actors[renderFaderRole].gameObject.GetComponent<RenderFader>();
			
		}
		else {
			throw new System.Exception(gameObject.name+": The role '"+renderFaderRole+" is not assigned in this beat.");
		}
		
	}
	public override float LumpUpdate(float timePassed) {
		
		_renderFader.BeginNewTransition(time, newColour);
		return timePassed;

	}
}
