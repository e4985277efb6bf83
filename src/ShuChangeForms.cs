/*
 * Keeps the box collider enabled while exactly two touches are held, and the sphere collider
 * otherwise. isCube records the current shape, so the enabled flags are only written when the
 * shape changes.
 */
using UnityEngine;

public class ShuChangeForms : MonoBehaviour {

	SphereCollider sc;
	BoxCollider bc;
	bool isCube;
		
	// Use this for initialization
	void Start () {
		sc = GetComponent<SphereCollider>();
		bc = GetComponent<BoxCollider>();
		sc.enabled = true;
		bc.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 2 && !isCube) {
			sc.enabled = false;
			bc.enabled = true;
			isCube = true;
		} else if (Input.touchCount != 2 && isCube) {
			sc.enabled = true;
			bc.enabled = false;
			isCube = false;
		}
	}
}
