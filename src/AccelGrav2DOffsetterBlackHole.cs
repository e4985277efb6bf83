/*
 * Turns the shared screen gravity into a target position for a PlanerBlackHole, scaled by per-axis
 * maximum offsets around that black hole's starting position. Start captures the centre, falling
 * back to a PlanerBlackHole on this object, and Update writes a new target every frame.
 */
using UnityEngine;

public class AccelGrav2DOffsetterBlackHole : MonoBehaviour {
	
	public PlanerBlackHole planerBlackHole;
	public bool flipX;
	public bool flipY;
	public float xMaxOffset = 160f;
	public float yMaxOffset = 240f;
	private Vector3 centre;
	private float depth;
	
	void Start () {
		if (planerBlackHole == null) {
			planerBlackHole = GetComponent<PlanerBlackHole> ();
		}
		depth = planerBlackHole.transform.position.z;
		centre = planerBlackHole.transform.position;
	}
	
	void Update () {
		Vector3 offsetVector = ((Vector3)Accelerometer2DGravity.screenGravityMaxOne);
		offsetVector.x *= 	(flipX? -1:1) *
							xMaxOffset;
		offsetVector.y *= 	(flipY? -1:1) *
							yMaxOffset;
		// Cancels the centre's z, so the target's z is always 0; for example, centre z 10 plus
		// offset z -10 gives 0.
		offsetVector.z = -depth;
		
		// Only the target is set here, so the black hole itself decides how it moves toward it.
		planerBlackHole.targetPosition = offsetVector + centre;
	}
}
