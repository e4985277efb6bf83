using UnityEngine;

/**
 * This script shows a graphic indicating the amount the phone is 
 * tilted. 
 * 
 * This is done by enabling/disabling sprites predefined in the scene
 * 
 **/
public class TiltIndicator : MonoBehaviour 
{
	public UISprite leftSprite;
	public UISprite leftMiddleSprite;
	public UISprite middleSprite;
	public UISprite rightSprite;
	public UISprite rightMiddleSprite;
	/// <summary>
	/// Accelerometer x thresholds: the outer sprite shows at maxTilt and the inner at half of it
	/// (0.4 and 0.2 by default).
	/// </summary>
	public float maxTilt = 0.4f;
	public Vector2 deadZone = new Vector2(-0.05f, 0.05f);
	/// <summary>
	/// Hysteresis: a sprite shown at 0.4 only hides below 0.3, and one shown at 0.2 hides below
	/// 0.1, so sprites don't flicker at the edge.
	/// </summary>
	private float leeway = 0.1f;

	// Use this for initialization
	void Start () 
	{
		// Hide all but the middle sprite
		HideAllButMiddle();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// if more than or equal to the max, enable the right sprite
		if ( Input.acceleration.x >= maxTilt)
		{
			rightSprite.enabled = true;
		}

		// if more than or equal to half the max, enable the right middle sprite
		if ( Input.acceleration.x >= (maxTilt/2) )
		{
			rightMiddleSprite.enabled = true;
		}

		// If less than or equal to the min, enable the left sprite
		if ( Input.acceleration.x <= -maxTilt )
		{
			leftSprite.enabled = true;
		}

		// If less than or equal to half the -max, enable the left middle sprite
		if ( Input.acceleration.x <= (-maxTilt/2) )
		{
			leftMiddleSprite.enabled = true;
		}

		// If the acceleration's x is inside the dead zone, disable all but the middle sprite
		if ( Input.acceleration.x < deadZone.y && Input.acceleration.x > deadZone.x )
		{
			// Inside the dead zone, everything is hidden before the leeway checks run.
			HideAllButMiddle();
		}

		// If right sprite is enabled and not more than or equal to max - leeway, diable right sprite
		if ( rightSprite.enabled ) 
		{
			if ( Input.acceleration.x < (maxTilt-leeway) )
			{
				rightSprite.enabled = false;
			}
		}

		// If right middle sprite is enabled and not more than or equal to halfMax - leeway, disable right middle sprite
		if ( rightMiddleSprite.enabled ) 
		{
			if ( Input.acceleration.x < ((maxTilt/2)-leeway) )
			{
				rightMiddleSprite.enabled = false;
			}
		}

		// if left sprite is enabled and not less than or equal to negativeMax + leeway, disable left sprite
		if ( leftSprite.enabled )
		{
			if ( Input.acceleration.x > (-maxTilt+leeway) )
			{
				leftSprite.enabled = false;
			}
		}

		// if left middle sprite is enabled and not less than or equal to NegativeHalfMax + leeway, disable left middle sprite
		if ( leftMiddleSprite.enabled )
		{
			if ( Input.acceleration.x > ((-maxTilt/2)+leeway) )
			{
				leftMiddleSprite.enabled = false;
			}
		}

	}

	/**
	 * ******HIDE ALL BUT MIDDLE SPRITES******
	 * Hides all the sprites but the middle sprite.
	 * 
	 **/
	void HideAllButMiddle()
	{
		// The middle sprite is never touched here; it keeps whatever enabled state it has in the
		// scene.
		leftSprite.enabled			= false;
		leftMiddleSprite.enabled	= false;
		rightSprite.enabled			= false;
		rightMiddleSprite.enabled	= false;
	}
}
