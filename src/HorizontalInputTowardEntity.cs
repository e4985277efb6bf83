/*
 * Drives a Folk's horizontal input toward, or with a negative multiplier away from, another actor.
 * The direction comes from positions captured once at Init and is measured along the Folk's latest
 * planet tangent.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalInputTowardEntity : Performance {
	public float multiplier = 1;
	private Folk folk;
	private Vector3 targetPos, currentPos;
	public string moverRole = "me"; 
	
	public string targetEntityRole = string.Empty;
	
	public override void Init(Dictionary <string, Entity> actors)
	{
		base.Init(actors);
		folk = Actors[moverRole].FindComponentInControlRoot<Folk>();
		currentPos = Actors[moverRole].MyTransform.position;
		targetPos = Actors[targetEntityRole].MyTransform.position;

		
		return;
	}
	
	public override float LumpUpdate(float timePassed)
	{


		if(folk == null)
		{
			Debug.LogWarning(moverRole + ": object with role did not seem to have a Folk component");
			return timePassed;
		}  

		// The offset is projected onto the tangent, so only its along-surface part decides the
		// side.
		float dotProduct = multiplier * Vector3.Dot(targetPos - currentPos, folk.LastPlanetTangent);

		// The input is always full strength, ±1. For example, a target 3 units along the tangent
		// gives +1, and -1 with multiplier -1. Mathf.Sign of zero is 1.
		folk.Control_HorizontalAxis = 1.0f * Mathf.Sign(dotProduct);
		return timePassed;
	}
	

}
