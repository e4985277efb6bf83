using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of recycled items, found by the name of its game object ("RC_Sprout" and so on). Items
/// are made from the prefab when the pool has none free, and go back to the pool when shut down.
/// </summary>
public class RecyclingCentre : MonoBehaviour {

	public RecycleableItem prefab;

	static Dictionary<string, RecyclingCentre> centresByName = new Dictionary<string, RecyclingCentre>();

	Stack<RecycleableItem> freeItems = new Stack<RecycleableItem>();

	void Awake ()
	{
		centresByName[name] = this;
	}

	void OnDestroy ()
	{
		RecyclingCentre registered;
		if (centresByName.TryGetValue(name, out registered) && registered == this) {
			centresByName.Remove(name);
		}
	}

	public static RecycleableItem CreateNew (string rcName)
	{
		RecyclingCentre centre = Find(rcName);
		return centre == null ? null : centre.HandOut(null, null, 0);
	}

	public static RecycleableItem CreateNew (string rcName, Vector3 position)
	{
		RecyclingCentre centre = Find(rcName);
		return centre == null ? null : centre.HandOut(position, null, 0);
	}

	public static RecycleableItem CreateNew (string rcName, Vector3 position, Quaternion rotation)
	{
		RecyclingCentre centre = Find(rcName);
		return centre == null ? null : centre.HandOut(position, rotation, 0);
	}

	public static RecycleableItem CreateNew (string rcName, Vector3 position, Quaternion rotation, int seed)
	{
		RecyclingCentre centre = Find(rcName);
		return centre == null ? null : centre.HandOut(position, rotation, seed);
	}

	/// <summary>
	/// Null, with a warning, for a name no centre has.
	/// </summary>
	static RecyclingCentre Find (string rcName)
	{
		RecyclingCentre centre;
		if (rcName != null && centresByName.TryGetValue(rcName, out centre) && centre != null) {
			return centre;
		}
		Debug.LogWarning("No recycling centre called " + rcName);
		return null;
	}

	RecycleableItem HandOut (Vector3? position, Quaternion? rotation, int seed)
	{
		RecycleableItem item = null;
		// Items destroyed along with a parent they were attached to are skipped.
		while (item == null && freeItems.Count > 0) {
			item = freeItems.Pop();
		}

		if (item == null) {
			item = Instantiate(prefab);
			item.MyRecyclingCentre = this;
		}

		Transform t = item.transform;
		t.parent = null;
		if (position.HasValue) {
			t.position = position.Value;
		}
		if (rotation.HasValue) {
			t.rotation = rotation.Value;
		}
		item.gameObject.SetActive(true);
		item.StartUpRecycleable(seed);
		return item;
	}

	public void TakeBack (RecycleableItem item)
	{
		item.gameObject.SetActive(false);
		item.transform.parent = transform;
		freeItems.Push(item);
	}
}
