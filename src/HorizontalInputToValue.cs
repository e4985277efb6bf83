/*
 * Every update, writes a fixed value into the horizontal axis control of the Folk under the actor
 * in moverRole, and returns the full time passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalInputToValue : Performance {
	public float theValue;
	private Folk folk;

	public string moverRole = "me"; 

	public override void Init(Dictionary <string, Entity> actors)
	{
		base.Init(actors);
		// The Folk is resolved once at Init; later updates reuse it or just warn if it was not
		// found.
		folk = Actors[moverRole].FindComponentInControlRoot<Folk>();
		return;
	}
	
	public override float LumpUpdate(float timePassed)
	{


		if(folk == null)
		{
			Debug.LogWarning(moverRole + ": object with role did not seem to have a Shu component");
			return timePassed;
		}  

		folk.Control_HorizontalAxis = theValue;
		return timePassed;
	}


}
