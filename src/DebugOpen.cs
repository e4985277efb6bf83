using UnityEngine;

/// <summary>
/// Debug trigger. Brings up buttons, hides them with a touch.
/// 
/// Currently two methods:
/// 
/// Called by the debug trigger (DebugOpenMenu) to enable these leftSide and rightSide gameObjects.
/// 
/// Also checks for a touch in the corner - the second method to bring up leftSide/rightSide.
/// </summary>

public class DebugOpen : MonoBehaviour
{
	public GameObject leftSide;
	public GameObject rightSide;
	public UIButton closeButton;

	public int cornerTouchBoundry = 100; // pixels (allows for debug behaviour for higher Dpi devices)
	public bool doTouchTL = true;
	public bool doTouchTR = true;
	public bool doTouchBL;
	public bool doTouchBR;

	/// <summary>
	/// Per-frame corner flags, cleared at the end of every CheckTouches.
	/// </summary>
	private bool trDown;
	private bool brDown;
	private bool tlDown;
	private bool blDown;

	void Start(){
		// The close button hides both sides, the same as pressing D while they are shown.
		EventDelegate.Add(closeButton.onClick, OnButtonClick);

		// Both sides start hidden whatever their scene state.
		leftSide.SetActive(false);
		rightSide.SetActive(false);
	}

	void Update(){
		// Most UIElements exist on seperate camera.
		if (ApplicationOptions.GameMode != GameMode.InternalDebug)
			return;

		// Runs only in InternalDebug mode.
		CheckForKeyboardInput();
		CheckTouches();
	}

	void CheckTouches()
	{
		foreach (Touch t in Input.touches)
		{
			// Each touch claims at most one corner, and continue skips its remaining checks. A
			// second touch in a corner that is already flagged is tested against the later
			// corners.
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && !trDown)
			{
				if (t.position.x > (Screen.width - cornerTouchBoundry))
				{
					if (t.position.y > (Screen.height - cornerTouchBoundry))
					{
						trDown = true;
						continue;
					}
				}
			}



			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && !tlDown)
			{
				if (t.position.x < cornerTouchBoundry)
				{
					if (t.position.y > (Screen.height - cornerTouchBoundry))
					{
						tlDown = true;
						continue;
					}
				}
			}


			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && !brDown)
			{
				if (t.position.x > (Screen.width - cornerTouchBoundry))
				{
					if (t.position.y < cornerTouchBoundry)
					{
						brDown = true;
						continue;
					}
				}
			}

			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && !blDown)
			{
				if (t.position.x < cornerTouchBoundry)
				{
					if (t.position.y < cornerTouchBoundry)
					{
						blDown = true;
					}
				}
			}
		}

		// The held corners must match the doTouch pattern exactly. With the defaults that means TL
		// and TR held while BL and BR are not. Holding an extra corner blocks opening. This path
		// only opens the menu.
		if (doTouchTL == tlDown && doTouchTR == trDown && doTouchBL == blDown && doTouchBR == brDown && leftSide.activeSelf == false)
		{
			leftSide.SetActive(true);
			rightSide.SetActive(true);
		}

		// The corners must be held in the same frame, because nothing carries over between frames.
		trDown = false;
		brDown = false;
		tlDown = false;
		blDown = false;
	}

	void CheckForKeyboardInput()
	{
		// leftSide.activeSelf is taken as the state of both sides.
		if ((Input.GetKeyDown(KeyCode.D)) && (!leftSide.activeSelf))
		{
			leftSide.SetActive(true);
			rightSide.SetActive(true);
		}
		else if ((Input.GetKeyDown(KeyCode.D)) && (leftSide.activeSelf))
		{
			leftSide.SetActive(false);
			rightSide.SetActive(false);
		}
	}

	void OnButtonClick()
	{
		leftSide.SetActive(false);
		rightSide.SetActive(false);
	}
}
