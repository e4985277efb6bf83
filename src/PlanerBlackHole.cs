using UnityEngine;

/// <summary>
/// A gravity source in the plane that glides toward targetPosition, which its offsetter moves with
/// the tilt.
/// </summary>
public class PlanerBlackHole : CustoGravSource {

	public Vector3 targetPosition;
	public float smoothTime = 0.3f;

	Vector3 velocity;

	public override void Init () {
		targetPosition = MyTransform.position;
	}

	public override float GetDistanceToThisSource (Vector3 point) {
		return (point - MyTransform.position).magnitude;
	}

	void Update () {
		MyTransform.position = Vector3.SmoothDamp(MyTransform.position, targetPosition, ref velocity, smoothTime);
	}
}
