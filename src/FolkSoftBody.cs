/*
 * Turns trigger volumes into soft bodies that Folk can land in, sink through and leave. On entry,
 * a descending Folk, or any Folk when mustLandOnFromAbove is off, is registered and given an
 * impact impulse with spawned effects. While inside, a registered descending Folk gets buoyancy
 * and drag. On exit, exit effects are spawned and the Folk is unregistered. Registration lives in
 * two parallel lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class FolkSoftBody : StartUpShutDownBehaviour {
	

	public SBEffectOrientation EffectOrientation;
	public float dragFactor;	
	
	
	/// <summary>
	/// currentFolk and currentRBs are kept index-aligned: entries are added together on entry and
	/// removed at the same index on exit.
	/// </summary>
	private List<Folk> currentFolk = new List<Folk>(); 
	private List<Rigidbody> currentRBs = new List<Rigidbody>(); 	
	
	public string EntranceEffectRCName = string.Empty;
	public string EntranceSoundRCName = string.Empty;	
	public string ExitEffectRCName = string.Empty;
	public string ExitSoundRCName = string.Empty;
	public Color EffectOverrideColour = Color.white;
	
	public float buoyancy = 1.0f;
	public float thickness = 5.0f;
	public float impactResistanceTotal = 1.0f;
	public float impactResistanceNonDensity = 0.5f;
	public float impactResistanceByDensity = 0.5f;	
	public bool mustLandOnFromAbove = true;
	public float landingOffset = 2;
	public CollisionType collisionType = CollisionType.SoftBody;

	void OnTriggerEnter(Collider c) 
	{
		if(MyTransform == null)
			return;
		else 
		{
			Folk dropFolk = null; 
			FolkFinder ff = c.GetComponent<FolkFinder>();
			if( ff != null )
			{
				dropFolk = ff.MyFolk;
			}
			if(dropFolk != null && dropFolk.rigidbody != null)
			{
				Vector3 upVector = dropFolk.LastUpVector;
				Vector3 folkVel = dropFolk.rigidbody.velocity;
				float folkScalarVelocity = 	Vector3.Dot(folkVel, upVector);	
				// folkScalarVelocity is negative when the Folk moves against its up vector, that
				// is, downward into the body.
				if(!mustLandOnFromAbove || folkScalarVelocity < 0)
				{
					currentFolk.Add(dropFolk);
					currentRBs.Add(dropFolk.rigidbody);  
					
					// The impulse and effects happen only when the Folk is not jumping and its
					// SoftBodyHitThisFixedUpdate flag is clear. Setting the flag holds back
					// further soft-body responses until something clears it.
					if(dropFolk.MyJumpState == JumpState.NotJumping && !dropFolk.SoftBodyHitThisFixedUpdate)
					{
						dropFolk.SoftBodyHitThisFixedUpdate = true;
					
						if(!Mathf.Approximately(impactResistanceByDensity+impactResistanceNonDensity,1))
						{
							Debug.LogWarning ("Impact resistance values should add to 1. Crazy results may occur.");
						}
						
						// The impulse is a velocity change opposing the downward speed. For
						// example, with speed -4, zero bounciness, density 1, the two resistances
						// at 0.5 each and a total of 1, the result is +4 along up, which cancels
						// the fall. With bounciness 0.5 it becomes +6, a net upward bounce of 2.
						Vector3 force = -upVector*(1+c.material.bounciness)*folkScalarVelocity*(dropFolk.Density*impactResistanceByDensity+impactResistanceNonDensity)*impactResistanceTotal;
						dropFolk.rigidbody.AddForce(force, ForceMode.VelocityChange);
							
						// The effect position is the Folk's position moved toward this body's
						// centre by 0.3 times the Folk's needed height above terrain.
						Vector3 effectPosition = dropFolk.MyTransform.position + (MyTransform.position-dropFolk.MyTransform.position).normalized*dropFolk.GetNeededHeightFromTerrain()*0.3f;
						Quaternion targetRot = Quaternion.identity;	
						
						// Any other orientation value leaves the effect unrotated.
						switch(EffectOrientation)
						{
							case SBEffectOrientation.WithVelocity:
							targetRot = Quaternion.FromToRotation(Vector3.up, dropFolk.rigidbody.velocity.normalized);
							break;
							case SBEffectOrientation.AlwaysUp:
							targetRot = Quaternion.FromToRotation(Vector3.up, dropFolk.LastUpVector);
							break;
						}
						
						if(EntranceEffectRCName != string.Empty)
						{ 
							RecycleableItem ri;			
							ri = RecyclingCentre.CreateNew(EntranceEffectRCName, effectPosition, targetRot);
							
							if(ri != null)
							{
								
								ParticleEffectOnSpawn effect = ri.GetComponent<ParticleEffectOnSpawn>();
			
								if(effect != null)
								{
									effect.myParticleSystem.startColor = EffectOverrideColour;
								}
							}
						}
						if(EntranceSoundRCName != string.Empty)
							RecyclingCentre.CreateNew(EntranceSoundRCName, effectPosition);
					} 
					dropFolk.ForceRecordCollision(upVector, collisionType); 
				}
			}

						
		}
	}
	
	void OnTriggerStay(Collider c)
	{	

		
		if(MyTransform == null)
			return;
		else
		{ 					 
			
			Folk folk = null; 
			FolkFinder ff = c.GetComponent<FolkFinder>();
			if( ff != null )
			{
				folk = ff.MyFolk;
			} 
			
			// A Folk that is inside but not registered gets another entry attempt while landing
			// from above is required, so it registers once it starts descending. In either case
			// nothing else happens this call.
			if(folk != null && !currentFolk.Contains(folk))
			{
				if(mustLandOnFromAbove)
				{
					OnTriggerEnter(c);
				}
				return;
			}
			
			if(folk != null && folk.rigidbody != null)
			{			
				Vector3 upVector = folk.LastUpVector; 
				Vector3 folkVel = folk.rigidbody.velocity;
				float folkScalarVelocity = 	Vector3.Dot(folkVel, upVector);	
				
				// Buoyancy and drag apply only while the Folk descends and its hit flag is clear.
				// The flag is shared with the entry impulse.
				if( folkScalarVelocity < 0 && !folk.SoftBodyHitThisFixedUpdate )
				{
					folk.SoftBodyHitThisFixedUpdate = true;
					
					// The acceleration grows with sinking speed and shrinks with density. For
					// example, speed -2, thickness 5, buoyancy 1 and density 1 give 11 along up.
					Vector3 boundForce = upVector/folk.Density*(-folkScalarVelocity*thickness + buoyancy);
					folk.rigidbody.AddForce(boundForce, ForceMode.Acceleration); 
					folk.ForceRecordCollision(upVector, collisionType);							
					
					// Drag is proportional to, and opposite, both the linear and the angular
					// velocity.
					Vector3 DragF = -folk.rigidbody.velocity * dragFactor;
					Vector3 DragT = -folk.rigidbody.angularVelocity * dragFactor;
					
					folk.rigidbody.AddForce(DragF, ForceMode.Acceleration);
					
					folk.rigidbody.AddTorque(DragT, ForceMode.Acceleration);
				}
			}
		} 	
	} 

	void OnTriggerExit(Collider c)
	{
		if(MyTransform == null)
			return;
		else
		{ 
			Folk dropFolk = null; 
			FolkFinder ff = c.GetComponent<FolkFinder>();
			if( ff != null )
			{
				dropFolk = ff.MyFolk;
			}
			if(dropFolk != null && currentFolk.Contains(dropFolk))
			{
				int i = currentFolk.IndexOf(dropFolk);
				Vector3 force = dropFolk.rigidbody.velocity.normalized;
				Vector3 effectPosition = currentFolk[i].MyTransform.position + (MyTransform.position-dropFolk.MyTransform.position).normalized*dropFolk.GetNeededHeightFromTerrain()*0.3f;
				
				
				// The exit effect points along the Folk's current direction of travel.
				Quaternion targetRot = Quaternion.FromToRotation(Vector3.up, force);	
									
				if(ExitEffectRCName != string.Empty)
				{
					
					RecycleableItem ri;			
					ri = RecyclingCentre.CreateNew(ExitEffectRCName, effectPosition, targetRot);
					
					if(ri != null)
					{
						
						ParticleEffectOnSpawn effect = ri.GetComponent<ParticleEffectOnSpawn>();
	
						if(effect != null)
						{
							effect.myParticleSystem.startColor = EffectOverrideColour;
						}
					}
				}
				if(ExitSoundRCName != string.Empty)
					RecyclingCentre.CreateNew(ExitSoundRCName, effectPosition);
				
				// Both lists are removed at the same index to keep them aligned.
				currentRBs.RemoveAt(i);
				currentFolk.RemoveAt(i);
			}					
		} 		
		
	}	
}
