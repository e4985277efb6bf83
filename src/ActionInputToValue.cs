/*
 * Every update, writes a fixed bool into the charge control of the Folk found under the actor in
 * moverRole, and hands back the full time passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionInputToValue : Performance {
	public bool theValue;
	private Folk folk;

	public string moverRole = "me"; 

	public override void Init(Dictionary <string, Entity> actors)
	{
		base.Init(actors);
		// The Folk is looked up once here; if it is missing, each update only logs a warning.
		folk = Actors[moverRole].FindComponentInControlRoot<Folk>();
		return;
	}
	
	public override float LumpUpdate(float timePassed)
	{


		if(folk == null)
		{
			Debug.LogWarning(moverRole + ": object with role did not seem to have a Folk component");
			return timePassed;
		}  

		folk.Control_Charge = theValue;
		return timePassed;
	}


}
