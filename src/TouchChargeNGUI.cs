using UnityEngine;

public class TouchChargeNGUI : MonoBehaviour 
{
	public UIRoot root;
	public UIButton touchButton;
	public UISprite bgSprite;
	public UISprite overlaySprite;
	public UILabel overlayLabel;
	public bool showLabel = true;
	public Color fullPowerColour = Color.green;
	private Color startingColour;
	private Transform bgTransform;
	private Transform overlayTransform;
	private Shu myShu;
	private Vector2 startingOverlaySize = Vector2.zero;
	private Vector3 touchPos = Vector3.zero;
	private bool doShrink = false;
	private float chargeTime = 1f;
	private bool isTouching = false;

	// Use this for initialization
	void Start () 
	{
		FindPlayer();
		// Tracks press state through NGUI's press event, so charging only counts touches that
		// began on the button.
		UIEventListener.Get( touchButton.gameObject ).onPress += OnButtonPress;

		// startingOverlaySize.x is used as the height baseline and .y as the width when resetting.
		startingOverlaySize			= overlaySprite.localSize;
		startingColour = overlaySprite.color;
		bgTransform					= bgSprite.transform;
		overlayTransform				= overlaySprite.transform;

		// If the overlay starts larger than the background it shrinks toward it, otherwise it
		// grows; either way it finishes at background size.
		if ( overlaySprite.height > bgSprite.height )
		{
			doShrink = true;
		}
	}

	// Callback for button press - Is passed the button state into istouching
	void OnButtonPress( GameObject go, bool state )
	{
		if ( state ) 
		{
			isTouching = true;
		} 
		else 
		{
			isTouching = false;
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

		// The meter shows only with tilt input and in-game UI touch mode; otherwise it is hidden
		// and reset every frame.
		if ( GameState.inputMode == GameState.InputMode.ShuControl 
		    && GameState.uiTouchMode == GameState.UITouchMode.TouchCharge ) 
		{
			// If the button is pressed and there are touches.
			if ( isTouching && Input.touchCount > 0 )
			{
				// Show both sprites.
				bgSprite.enabled = true;
				overlaySprite.enabled = true;
				
				// if show label true, show label
				if ( showLabel ) 
				{
					overlayLabel.enabled = true;
				}

				// Get the first touch
				touchPos = Input.touches[0].position;

				// Set the bg and overlay positions to the touch pos.
				bgTransform.localPosition = new Vector3(touchPos.x * root.GetPixelSizeAdjustment( Screen.height ), touchPos.y * root.GetPixelSizeAdjustment( Screen.height ), 1);
				overlayTransform.localPosition = bgTransform.localPosition;

				// Get the charge time
				chargeTime = myShu.Properties.TotalChargeTime;

				// Set the size of the overlay to correspond with charge time
				if ( doShrink ) 
				{
					// If the overlay is bigger than bg size
					if ( overlaySprite.height > bgSprite.height )
					{
						// Per-frame step = size gap / chargeTime * deltaTime, cast to int and at
						// least 1. With a gap of 50, chargeTime 2 and a 60 fps frame, that is about
						// 0.42, which becomes 1, so small gaps or high frame rates still reach the size.
						overlaySprite.height -= Mathf.Max( 1, (int)( ( startingOverlaySize.x - bgSprite.height ) / chargeTime * Time.deltaTime ) );
						overlaySprite.width = overlaySprite.height;
					}
					// If the overlay is smaller than the bg size
					if ( overlaySprite.height < bgSprite.height )
					{
						// Clamps to the background size so the equality check below can trigger
						// the full-power colour.
						overlaySprite.height = bgSprite.height;
						overlaySprite.width = overlaySprite.height;
					}
				}
				else
				{
					// If the overlay is smaller than bg size
					if ( overlaySprite.height < bgSprite.height )
					{
						overlaySprite.height += Mathf.Max( 1, (int)( ( bgSprite.height - startingOverlaySize.x ) / chargeTime * Time.deltaTime ) );
						overlaySprite.width = overlaySprite.height;
					}
					// If the overlay is greater than the bg size
					if ( overlaySprite.height > bgSprite.height )
					{
						overlaySprite.height = bgSprite.height;
						overlaySprite.width = overlaySprite.height;
					}
				}

				// The colour changes only once the sizes match exactly, which the clamps make sure
				// of.
				if ( overlaySprite.height == bgSprite.height )
				{
					ChangeColour();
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
		bgSprite.enabled = false;
		overlaySprite.enabled = false;
		overlayLabel.enabled = false;
		// Height takes size.x and width takes size.y.
		overlaySprite.height = (int)startingOverlaySize.x;
		overlaySprite.width = (int)startingOverlaySize.y;
		overlaySprite.color = startingColour;
		// The label gets the starting RGB at full opacity, whatever the sprite's alpha.
		overlayLabel.color = new Color( startingColour.r, startingColour.g, startingColour.b, 1f );
	}
	
	/**
	 * *****CHANGE COLOUR*****
	 * Changes the overlay colour once charged
	 * 
	 **/
	void ChangeColour()
	{
		// Change colours to full power colour
		overlaySprite.color = fullPowerColour;
		overlayLabel.color = new Color( fullPowerColour.r, fullPowerColour.g, fullPowerColour.b, 1f );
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
		}
	}
}
