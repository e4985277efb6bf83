/*
 * Gravity source whose distance is the PlanetInstance's approximate distance to its surface, found
 * in Init.
 */
using UnityEngine;

[RequireComponent (typeof(PlanetInstance))]
public class PlanetGravSource : CustoGravSource {

    private PlanetInstance pInstance;

    public override void Init () {
        pInstance = GetComponent<PlanetInstance>();
    }

    public override float GetDistanceToThisSource (Vector3 point) {
        return pInstance.GetApproximateDistanceToPlanetSurface(point);
    }
}
