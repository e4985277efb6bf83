/*
 * Acts as a one-way barrier for Folk inside this trigger. Any velocity component along
 * collisionDirection is cancelled, and a soft-body collision is recorded against the planet
 * normal. Movement the other way passes freely.
 */
using UnityEngine;

public class FolkFakeOneWayCollider : MonoBehaviour {
	private Transform myTransform;
	private Vector3 myNormal;
	
	public Vector3 collisionDirection = Vector3.down;

	private void Init()
	{
		myTransform = transform;
		// The normal points from the nearest planet's centre to this object. It is computed once,
		// lazily, from Update.
		myNormal = myTransform.position - PlanetInstance.FindNearestPlanetInstance(myTransform.position).MyTransform.position;
		myNormal.Normalize();
	}
	
	private void Update () 
	{
		if(myTransform == null)
			Init ();
	}

	private void DealWithIt(Collider c)
	{
		Rigidbody af = c.rigidbody;
		Folk folk = c.GetComponent<Folk>();
		
		if(af != null && folk != null)
		{
			Vector3 collisionDir = myTransform.TransformDirection(collisionDirection).normalized;
			float dotProduct = Vector3.Dot(collisionDir, af.velocity);

			//should only give a positive dot prodcut when the velocity is in same direction as the up vector
			if(dotProduct > 0)
			{
				// For example, with collisionDir down and velocity (0,-3,1), the dot is 3 and the
				// projection (0,-3,0) is removed, leaving (0,0,1).
				Vector3 velocityInCollisionDir = Vector3.Project(af.velocity,collisionDir);
				
				af.AddForce(-velocityInCollisionDir, ForceMode.VelocityChange);
				
				folk.ForceRecordCollision(myNormal, CollisionType.SoftBody);
			}
			
		} 		
		
	}

	void OnTriggerEnter(Collider c)
	{
		DealWithIt(c);
	}
	
	
	void OnTriggerStay(Collider c)
	{
		DealWithIt(c);
	}
	
	void OnTriggerExit(Collider c)
	{
	}

}
