using UnityEngine;

public class TouchChargeUI : MonoBehaviour 
{
	public Camera touchCamera;
	public tk2dSprite bgSprite;
	public tk2dSprite overlaySprite;
	public Color fullPowerColour = Color.green;
	private Color startingColour;
	private Transform bgTransform;
	private Transform overlayTransform;
	private Shu myShu;
	private Vector3 startingOverlayScale = Vector3.zero;
	private Vector3 tempPos = Vector3.zero;
	private bool doShrink = false;
	private float chargeTime = 1f;

	// Use this for initialization
	void Start () 
	{
		FindPlayer();
		bgTransform					= bgSprite.transform;
		overlayTransform				= overlaySprite.transform;
		startingOverlayScale			= overlaySprite.transform.localScale;
		startingColour = overlaySprite.color;

		// Shrink or grow is chosen once from the starting x scales.
		if ( overlayTransform.localScale.x > bgTransform.localScale.x )
		{
			doShrink = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if ( myShu == null ) 
		{
			FindPlayer();
			return;
		}

			if ( GameState.inputMode == GameState.InputMode.ShuControl )
			{
				// If there are touches.
				if ( Input.touchCount > 0 )
				{
					// Show both sprites.
					bgSprite.renderer.enabled = true;
					overlaySprite.renderer.enabled = true;

					// Set the bg and overlay positions to the touch pos
					tempPos = touchCamera.ScreenToWorldPoint( Input.touches[0].position );
					// tk2d sprites follow the first touch in touchCamera world space. z is 1.
					bgTransform.localPosition = new Vector3(tempPos.x, tempPos.y, 1f);
					overlayTransform.localPosition = bgTransform.localPosition;

					// Set the size of the overlay to correspond with charge time
					if ( doShrink ) 
					{
						// If the overlay is bigger than bg size
						if ( overlayTransform.localScale.x > bgTransform.localScale.x )
						{
							// Changes the scale by the background's x scale per chargeTime
							// seconds, so a full background-sized change takes chargeTime.
							overlayTransform.localScale -= Vector3.one * ( bgTransform.localScale.x / chargeTime * Time.deltaTime );
						}
						if ( overlayTransform.localScale.x < bgTransform.localScale.x )
						{
							// Snapping to the background scale marks full charge, so the colour
							// changes at the same moment.
							overlayTransform.localScale = bgTransform.localScale;
							overlaySprite.color = fullPowerColour;
						}
					}
					else
					{
						if ( overlayTransform.localScale.x < bgTransform.localScale.x )
						{
							overlayTransform.localScale += Vector3.one * ( bgTransform.localScale.x / chargeTime * Time.deltaTime );
						}
						if ( overlayTransform.localScale.x > bgTransform.localScale.x )
						{
							overlayTransform.localScale = bgTransform.localScale;
							overlaySprite.color = fullPowerColour;
						}
					}
				} 
				else 
				{
					ResetValues();
				}
			} 
			else 
			{
				ResetValues();
			}
	}

	/**
	 * *****RESET VALUES*****
	 * If there are no touches, hide the sprites and reset the ui element 
	 * sizes.
	 * 
	 **/
	void ResetValues()
	{
		bgSprite.renderer.enabled = false;
		overlaySprite.renderer.enabled = false;
		overlayTransform.localScale = startingOverlayScale;
		overlaySprite.color = startingColour;
	}

	/**
	 * *****FIND THE PLAYER*****
	 * Finds the shu
	 **/
	void FindPlayer()
	{
		GameObject playerObj						= GameObject.FindGameObjectWithTag("Player");
		if ( playerObj != null )
		{
			myShu = playerObj.GetComponent<Shu>();
			// chargeTime is read once, when the player is found, and isn't refreshed later.
			chargeTime = myShu.Properties.TotalChargeTime;
		}
	}
}
