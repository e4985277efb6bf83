using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Something that pulls CustoGravObjects toward its centre. Each enabled source is registered, and
/// a body falls toward whichever source is nearest by GetDistanceToThisSource.
/// </summary>
public abstract class CustoGravSource : MonoBehaviour {

	public float accelerationDueToGrav = 9.81f;

	public Transform MyTransform { get; private set; }

	static List<CustoGravSource> allSources = new List<CustoGravSource>();

	public virtual void Init () {
	}

	public abstract float GetDistanceToThisSource (Vector3 point);

	void Awake () {
		MyTransform = transform;
		Init();
	}

	void OnEnable () {
		allSources.Add(this);
	}

	void OnDisable () {
		allSources.Remove(this);
	}

	/// <summary>
	/// Null when no source is enabled.
	/// </summary>
	public static CustoGravSource FindNearestGravSource (Vector3 point) {
		CustoGravSource nearest = null;
		float minDist = 0f;
		foreach (CustoGravSource source in allSources) {
			float dist = source.GetDistanceToThisSource(point);
			if (nearest == null || dist < minDist) {
				nearest = source;
				minDist = dist;
			}
		}
		return nearest;
	}
}
