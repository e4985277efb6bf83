/*
 * Sizes the BoxCollider once to cover the Shu camera's screen area. Update waits until a
 * Player-tagged Shu exists, then retries every frame until the camera reports a nonzero size, sets
 * the collider and disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PositionUIButtonOverShuCam : MonoBehaviour {

	
	public UIRoot root;
	
	BoxCollider c;
	
	float xScale ;
	float yScale ;
	
	float pixelRatio ;

	Shu myShu;
	// Use this for initialization
	void Start () {
		
		c= collider as BoxCollider;
		
		pixelRatio = root.pixelSizeAdjustment;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(myShu==null) {
			
			FindPlayer();
			return;
			
		} 

		if(xScale==0) {

			PositionCollider();
			
		}
		

	}


	void PositionCollider ( ) {

			// Camera fraction times screen pixels, scaled into UI units: for example, 0.25 × 1280
			// × 1.0 = 320.
			xScale = (CameraPositionShuCam.ShuCamWidth*Screen.width*pixelRatio);
			yScale = (CameraPositionShuCam.ShuCamHeight*Screen.height*pixelRatio);
		
			if(xScale!=0 && yScale!=0) {
				
				
				c.size= new Vector3(xScale,yScale,0);
				// Centring at half the size puts one corner at the transform's origin, so the box
				// extends right and up from it.
				c.center = new Vector3(xScale/2,yScale/2,-.50f);
				
				
				// Disabling stops Update, so the collider is set only once; xScale staying 0 is
				// what makes earlier frames retry.
				enabled = false;
				
			}
		


	}

	
	
	void FindPlayer () {
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(player) {
			myShu = player.GetComponent<Shu>();
		}
		
	}
}
