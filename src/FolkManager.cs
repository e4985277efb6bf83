/*
 * At start, pairs the prefab and controller lists by index, instantiating both and giving the
 * first Folk found under each spawned prefab to its new controller. Entries beyond the shorter
 * list are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class FolkManager : MonoBehaviour
{
	public List<GameObject> folkRootPrefab = new List<GameObject> ();
	public List<FolkController> folkControllers = new List<FolkController> ();

	void Start ()
	{
		// debug instantiate: note that we're losing prefab story
		for (int i = 0; i < folkRootPrefab.Count && i < folkControllers.Count; i++) {
			FolkController fC = Instantiate (folkControllers [i]) as FolkController;
			GameObject g = Instantiate (folkRootPrefab [i]) as GameObject;
			Folk f = g.GetComponentInChildren<Folk> ();
			fC.AssignFolk (f);
		}
	}
}
