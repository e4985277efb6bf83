using UnityEngine;

public class MoveAndFadeLabel : MonoBehaviour 
{
	private UILabel label;
	public GameObject labelObject;
	public UIRoot root;
	public float moveDistance = 100f;
	public float moveTime = 2f;
	private Transform labelTrans = null;
	private Camera	theCamera = null;
	private Shu myShu = null;
	private bool doFade = false;

	// Use this for initialization
	void Start () 
	{
		label = labelObject.GetComponent<UILabel>();
		labelTrans = labelObject.transform;
		FindPlayer();
	}

	private void StartLabelFadeAndMove()
	{
		doFade = true;
		label.alpha = 1f;
		// Places the label at the player's screen point, scaled by UIRoot's pixel adjustment, so
		// it lines up in NGUI units.
		labelTrans.localPosition = theCamera.WorldToScreenPoint(myShu.transform.position) * root.GetPixelSizeAdjustment(Screen.height);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// If no player, 
		if ( myShu == null ) 
		{
			FindPlayer();
			// Returns early so nothing moves until both the player and the camera exist.
			return;
		}

		// If theres no camera, ffind it.
		if ( theCamera == null )
		{
			FindCamera();
			return;
		}

		// if the fade is true
		if ( doFade )
		{
			// Move the label upwards slowly
			labelTrans.localPosition += new Vector3( 0f, (moveDistance / moveTime) * Time.deltaTime, 0f);

			// Reduce alpha slowly.
			label.alpha -= (1f / moveTime) * Time.deltaTime;

			// if less than 0, stop fading
			if ( label.alpha <= 0f )
			{
				doFade = false;
			}
		}
	}

	/**
	 * *****FIND THE PLAYER*****
	 * Finds the shu
	 * 
	 **/
	void FindPlayer()
	{
		GameObject playerObj	= GameObject.FindGameObjectWithTag("Player");
		if ( playerObj != null )
		{
			myShu				= playerObj.GetComponent<Shu>();
		}
	}

	/**
	 * *****FIND THE CAMERA*****
	 * 
	 **/
	void FindCamera()
	{
		GameObject camObj		= GameObject.FindGameObjectWithTag("MainCamera");
		if ( camObj != null )
		{
			theCamera = camObj.GetComponent<Camera>();
		}
	}
}
