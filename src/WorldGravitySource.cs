/*
 * Reports the distance to this gravity source as the approximate distance from the point to the
 * surface of the WorldInstance on the same object. Init must run first.
 */
using UnityEngine;

[RequireComponent(typeof(WorldInstance))]
public class WorldGravitySource : CustoGravSource {

	WorldInstance worldInstance;

	public override void Init()
	{
		worldInstance = GetComponent<WorldInstance>();
	}

	public override float GetDistanceToThisSource(Vector3 point) {
		return worldInstance.GetApproximateDistanceToPlanetSurface(point);
	}

}
