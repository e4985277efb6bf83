/*
 * Moves this object smoothly around its starting position so it follows the shared screen gravity,
 * scaling each axis by its maximum offset. Start records the starting position as the centre, and
 * each Update eases the object toward centre plus that offset.
 */
using UnityEngine;

public class AccelGrav2DOffsetter : MonoBehaviour {
	
	public bool flipX;
	public bool flipY;
	public float xMaxOffset = 160f;
	public float yMaxOffset = 240f;
	public float smoothTime = 1f;
	private float _depth;
	private Vector3 _centre;
	private Transform _myTransform;
	private Vector3 _speed = new Vector3();
	
	void Start () {
		_myTransform = transform;
		_depth = _myTransform.position.z;
		_centre = _myTransform.position;
	}
	
	void Update () {
		Vector3 offsetVector = ((Vector3)Accelerometer2DGravity.screenGravityMaxOne);
		offsetVector.x *= 	(flipX? -1:1) *
							xMaxOffset;
		offsetVector.y *= 	(flipY? -1:1)*
							yMaxOffset;
		// The centre's z is cancelled, so the target always sits at world z 0; a start z of 5
		// gives 5 + -5 = 0.
		offsetVector.z = -_depth;
		_myTransform.position = Vector3.SmoothDamp (_myTransform.position, offsetVector + _centre, ref _speed, smoothTime);
	}
}
