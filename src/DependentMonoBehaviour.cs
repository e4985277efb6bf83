using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A behaviour whose work depends on the ones above and below it in the hierarchy. Once a frame, in
/// LateUpdate, every enabled one gets DescentUpdate down the hierarchy (parents first), then
/// AscentUpdate back up it (children first). One joins the pass from its first LateUpdate, after its Start.
/// </summary>
public abstract class DependentMonoBehaviour : MonoBehaviour {

	private static List<DependentMonoBehaviour> dependents = new List<DependentMonoBehaviour>();
	private static DependentMonoBehaviour driver;
	private bool listed;

	public abstract void DescentUpdate ();

	public abstract void AscentUpdate ();

	void LateUpdate () {
		if(!listed) {
			dependents.Add(this);
			listed = true;
		}
		if(driver == null) {
			driver = this;
		}
		if(driver != this) {
			return;
		}
		dependents.Sort((a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));
		for(int i = 0; i < dependents.Count; i++) {
			dependents[i].DescentUpdate();
		}
		for(int i = dependents.Count - 1; i >= 0; i--) {
			dependents[i].AscentUpdate();
		}
	}

	void OnDisable () {
		dependents.Remove(this);
		listed = false;
		if(driver == this) {
			driver = null;
		}
	}

	static int Depth (Transform t) {
		int depth = 0;
		for(Transform p = t.parent; p != null; p = p.parent) {
			depth++;
		}
		return depth;
	}
}
