/*
 * Spawns pooled background items at a fixed interval, taking the recycling centre names in turn.
 * Each spawn is parented to this object at baseLocalPosition above it, with a random horizontal
 * spread, and keeps its own z.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BackgroundElementSpawner : MonoBehaviour {

	public Vector3 baseLocalPosition = new Vector3 (0, 560f, 0f);
	public List<string> recyclingCentreNames = new List<string> ();
	public float timeBetween = 0.5f, xRange;
	private float _timer;
	private int _lastRCUsed = -1;
	private Transform _myTransform;
	
	// Use this for initialization
	void Start () {
		SetTimer ();
		_myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// When the countdown runs out it restarts at timeBetween, so any overshoot is dropped.
		_timer -= Time.deltaTime;
		if (_timer <= 0) {
			_timer = 0f;
			SetTimer ();
			// The index wraps to 0 after the last name, cycling through the list in order.
			_lastRCUsed++;
			if (_lastRCUsed == recyclingCentreNames.Count) {
				_lastRCUsed = 0;
			}
			// The x offset is uniform in [-xRange/2, xRange/2]; xRange 100 gives -50 to 50.
			Vector3 vect = _myTransform.position + baseLocalPosition + new Vector3 (UnityEngine.Random.value*xRange - xRange*0.5f, 0f, 0f);
			RecycleableItem ri = RecyclingCentre.CreateNew (recyclingCentreNames [_lastRCUsed], Vector3.zero);
			if (ri != null) {
				ri.MyTransform.parent = _myTransform;
				// Only x and y are set, so each item keeps the z it came with.
				ri.MyTransform.position = new Vector3 (vect.x, vect.y, ri.MyTransform.position.z);
			}
		}
	}
	
	private void SetTimer () {
		_timer = timeBetween;
	}
}
