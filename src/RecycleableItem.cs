using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An item handed out and taken back by a RecyclingCentre. Starting it up or shutting it down
/// reaches every StartUpShutDownBehaviour on it and its children, except those under another
/// recycled item parented to it.
/// </summary>
public class RecycleableItem : MonoBehaviour {

	public Transform MyTransform { get; private set; }

	public RecyclingCentre MyRecyclingCentre { get; set; }

	List<StartUpShutDownBehaviour> behaviours = new List<StartUpShutDownBehaviour>();
	bool isRunning = false;

	public void StartUpRecycleable (int seed)
	{
		MyTransform = transform;
		isRunning = true;

		behaviours.Clear();
		CollectBehaviours(MyTransform);
		foreach (StartUpShutDownBehaviour b in behaviours) {
			b.OnStartUp(this, seed);
		}
	}

	/// <summary>
	/// Shuts the behaviours down and returns the item to its centre. Calling it again before the
	/// item is handed out again does nothing.
	/// </summary>
	public void ShutDownRecycleable ()
	{
		if (!isRunning) {
			return;
		}
		isRunning = false;

		foreach (StartUpShutDownBehaviour b in behaviours) {
			b.OnShutDown();
		}

		if (MyRecyclingCentre != null) {
			MyRecyclingCentre.TakeBack(this);
		} else {
			gameObject.SetActive(false);
		}
	}

	void CollectBehaviours (Transform t)
	{
		behaviours.AddRange(t.GetComponents<StartUpShutDownBehaviour>());
		foreach (Transform child in t) {
			if (child.GetComponent<RecycleableItem>() == null) {
				CollectBehaviours(child);
			}
		}
	}
}
