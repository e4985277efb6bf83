/*
 * Pushes the tail body sideways away from the main body when they come close along the planet
 * tangent. The push is stronger the closer they are.
 */
using UnityEngine;

public class TailPushFromBody : MonoBehaviour
{
	public Shu shuBody;
	public Rigidbody tailRB;
	Transform tailTransform;
	Transform bodyTransform;
	Vector3 _displacement;
	Vector3 _force;
	
	public float minPush = 10;
	public float maxPush = 100;
	public float distance = 4;
	
	void Start(){
		tailTransform = tailRB.transform;
		bodyTransform = shuBody.transform;
	}
	
	void FixedUpdate () {
		_displacement =  Vector3.Project(tailTransform.position - bodyTransform.position, shuBody.LastPlanetTangent);
	
		if(_displacement.magnitude < distance){
			// InverseLerp(distance, 0, d) gives 0 at the edge and 1 at zero gap: with distance 4
			// and d 1, the push is 10 + 0.75 * 90 = 77.5. A zero displacement normalises to zero,
			// so no force is applied.
			_force = _displacement.normalized * Mathf.Lerp(minPush, maxPush, Mathf.InverseLerp(distance,0 , _displacement.magnitude));
			tailRB.AddForce(_force);
		}
	}

	void OnDrawGizmos() {
		// Before Start runs, the body transform is unset, so nothing is drawn.
		if (bodyTransform == null)
			return;
		Gizmos.color = Color.red;
		Gizmos.DrawRay(bodyTransform.position, _displacement);
	}
}
