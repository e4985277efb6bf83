/*
 * Drives a spring joint through three phases: a soft pull to a fixed length, a strong snap to a
 * short length, and a timed return to the joint's original settings. Start caches the originals
 * that Restore reapplies one second after Release.
 */
using UnityEngine;
using System.Collections;

// This object needs a joint to do its magic.
// The joint is set to required and will be added automagically
[RequireComponent(typeof(SpringJoint))]

public class ShuTailSnap : MonoBehaviour {
	
	SpringJoint spring; 
	public float pullDistance = 4;
	public float pullStrength = 8;
	public float snapStrength = 200;
	public float snapDistance = 0;
	public bool handleCollider = false;
	
	float origSpringForce;
	float origMin;
	float origMax;

	void Start () {
	
		spring = GetComponent<SpringJoint>();
		origSpringForce = spring.spring;
		origMax = spring.maxDistance;
		origMin = spring.minDistance;
	}
	
	void Pull(){
		// Cancels a pending restore so it cannot overwrite the pull settings.
		StopCoroutine("Restore");
		spring.spring = pullStrength;
		spring.minDistance = pullDistance;
		spring.maxDistance = pullDistance;
	}
	
	void Release(){
		// The collider turns back on after one second only when handleCollider is set; otherwise
		// it stays off.
		collider.enabled = false;
		if (handleCollider) {
			StartCoroutine ("EnableCollider");
		}
		spring.spring = snapStrength;
		spring.minDistance = snapDistance;
		spring.maxDistance = snapDistance;
		StartCoroutine ("Restore");
	}

	IEnumerator Restore(){
		yield return new WaitForSeconds (1);
		spring.spring = origSpringForce;
		spring.minDistance = origMin;
		spring.maxDistance = origMax;
	}

	IEnumerator EnableCollider(){
		yield return new WaitForSeconds (1);
		collider.enabled = true;
	}
}
