using UnityEngine;

public class ParallaxLike : MonoBehaviour {

	Vector3 camPos2D ;

	Camera theCam;
	Transform theCamT;
	Transform myTransform;
	Vector3 startPos;

	public float parallaxicon = 0.5f ;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;

		theCam = Camera.main;
		// With no main camera the object follows its own position, which feeds back every frame.
		theCamT = theCam != null ? theCam.transform : myTransform;
			
		startPos = myTransform.position ;


	}

	// See 'Coco' tutorial in video tutorials for better cloud idea.
	void LateUpdate () {
		camPos2D = theCamT.position ;
		camPos2D.z = 0; // no parallax effect between forward and back.
		// With parallaxicon 0.5, a camera at x = 10 moves this object 5 units from its start.
		// LateUpdate runs after camera movement in Update.
		myTransform.position = startPos + parallaxicon * camPos2D ;
	}
}
