/*
 * Feeds a SimpleMover a target point each frame, made from the shared screen gravity scaled per
 * axis around the mover's starting position. If no mover is assigned, Start takes one from this
 * object before recording the centre.
 */
using UnityEngine;

public class AccelGrav2DOffsetterSM : MonoBehaviour {
	
	public bool flipX;
	public bool flipY;
	public SimpleMover simpleMover;
	public float xMaxOffset = 160f;
	public float yMaxOffset = 240f;
	private Transform theTransform;
	private Vector3 centre;
	private float depth;
	
	void Start () {
		if (simpleMover == null) {
			simpleMover = GetComponent<SimpleMover> ();
		}
		depth = simpleMover.transform.position.z;
		centre = simpleMover.transform.position;
	}
	
	void Update () {
		Vector3 offsetVector = ((Vector3)Accelerometer2DGravity.screenGravityMaxOne);
		offsetVector.x *= 	(flipX? -1:1) *
							xMaxOffset;
		offsetVector.y *= 	(flipY? -1:1) *
							yMaxOffset;
		// Together with the centre's z, this puts the target at world z 0 whatever the starting
		// depth.
		offsetVector.z = -depth;
		
		simpleMover.TargetMovePoint = offsetVector + centre;
	}
}
