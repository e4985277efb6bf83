using UnityEngine;

/// <summary>
/// Glides its transform toward TargetMovePoint each frame. The Simple Mover performances set the point and
/// whether the mover wants to finish its current motion; on arrival the motion is finished.
/// </summary>
public class SimpleMover : MonoBehaviour {
	public Vector3 TargetMovePoint;
	public bool WantsToFinishCurrentMotion;
	public float smoothTime = 0.5f;
	public float arrivalTolerance = 0.01f;
	
	Vector3 velocity;
	
	void Update () {
		transform.position = Vector3.SmoothDamp(transform.position, TargetMovePoint, ref velocity, smoothTime);
		if ((TargetMovePoint-transform.position).magnitude<=arrivalTolerance) {
			WantsToFinishCurrentMotion = false;
		}
	}
}
