using UnityEngine;

public class PositionOverShuCam : MonoBehaviour {

	public BoxCollider button;			// The collider for the UIButton, sets size appropriately
	public GameObject background;		// The gameobject that holds the colour to block out 3D objects

	float xScale;
	float yScale;
	float pixelRatio;

	void Start () {

		// Calculates size of the actual screen compared to UICamera screen for NGUI display
		pixelRatio = 2048.0f / Screen.height;
	}
	
	void Update () {

		// Recalculates each frame until the Shu camera reports a non-zero size, then stops once
		// xScale is set.
		if(xScale == 0.0f){

			// Calculate appropriate horizontal and vertical scale for box collider and background
			xScale = CameraPositionShuCam.ShuCamWidth * Screen.width * pixelRatio;
			yScale = CameraPositionShuCam.ShuCamHeight * Screen.height * pixelRatio;

			// Once calculation is done, set the object appropriately
			if(xScale != 0.0f && yScale != 0.0f){
				background.transform.localScale = new Vector3(xScale, yScale, 1.0f);
				button.size = new Vector3(xScale, yScale, 0.0f);
				button.center = new Vector3(xScale / 2.0f , yScale / 2.0f, -0.5f); // Z must be at least -0.5, otherwise 3D objects can trigger the collider
			}	
		}
	}
}
