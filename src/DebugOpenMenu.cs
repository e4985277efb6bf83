using UnityEngine;

/// <summary>
/// Debug trigger. Brings up buttons, hides them with a touch.
/// 
/// Currently two methods:
/// 
/// The D key on a PC
/// 
/// Or a touch in the corner of the DebugController's camera.
/// 
/// The game's debug buttons UIAnchors to the debugCamera, so must be a corner of the screen.
/// </summary>
public class DebugOpenMenu : MonoBehaviour
{
	public Camera debugCamera; // displays the debug widgets
	public UICamera debugUICamera; // receives clicks, so any widget in this layer can be pressed (to be removed)

	public int cornerTouchBoundry = 100; // pixels (allows for debug behaviour for higher Dpi devices)

	private int oldMask; // widgets that still need to be accessed from main camera
	private bool trDown;
	private bool brDown;
	private bool tlDown;
	private bool blDown;
	private bool bottomHeld; // both bottom corners were held last frame

	private bool showGUI;
	private GUIStyle guiStyle;
	private float timer;

	void Start(){
		// The mask is saved before being zeroed, so showing the menu can restore it.
		oldMask = (int)debugUICamera.eventReceiverMask;
		debugCamera.enabled = false;
		// A zero mask stops the debug UI camera from receiving any events while hidden.
		debugUICamera.eventReceiverMask = 0;

		guiStyle = new GUIStyle();
		guiStyle.fontSize = 32;
	}

	void Update(){


		// In LimitedDebug, D adds 60 × 60 × 4 = 14400 seconds, or 4 hours, instead of opening the
		// menu. It also shows the notice.
		if (ApplicationOptions.GameMode == GameMode.LimitedDebug && Input.GetKeyDown(KeyCode.D))
		{
			TimeController.Add(60 * 60 * 4);
			showGUI = true;
			// The notice stays up for 3 seconds counted from this time.
			timer = Time.time;
		}
		else if ((Input.GetKeyDown(KeyCode.D)) && (!debugCamera.enabled))
		{
			// Showing the menu needs both the camera and the restored event mask.
			debugCamera.enabled = true;
			debugUICamera.eventReceiverMask = oldMask;
		}
		else if ((Input.GetKeyDown(KeyCode.D)) && (debugCamera.enabled))
		{
			Hide();
		}


		// Uses the same corner detection as DebugOpen, but only the two bottom corners are acted
		// on below.
		foreach (Touch t in Input.touches)
		{

			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled &&!trDown)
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

		// Flags are cleared every frame, so holding both bottom corners repeats this branch each
		// frame the hold lasts; the time is added only on the first frame of the hold.
		if ((blDown) && (brDown))
		{
			if (ApplicationOptions.GameMode == GameMode.InternalDebug)
			{
				debugCamera.enabled = true;
				debugUICamera.eventReceiverMask = oldMask;
			}

			// For limited debug, in addition to the keyboard shortcut above.
			if (ApplicationOptions.GameMode == GameMode.LimitedDebug && !bottomHeld)
			{
				// The label text below must stay in step with this amount.
				TimeController.Add(60 * 60 * 4);
				showGUI = true;
				timer = Time.time;
			}
		}

		bottomHeld = blDown && brDown;
		trDown = false;
		brDown = false;
		tlDown = false;
		blDown = false;


		// timer starts at 0, so the notice is hidden until the first time add.
		if (Time.time - timer > 3f)
			showGUI = false;
	}

	// will also be called by UIEventListener from the Debug button UIButton.
	// Should not have UIEventListeners on buttons, cannot test until hit with a touch.
	public void Hide()
	{
		// Hide must clear both the camera and the mask, otherwise hidden widgets stay clickable or
		// visible.
		debugCamera.enabled = false;
		debugUICamera.eventReceiverMask = 0; //Note this will break if more than one extra debug UICamera is used.
	}

	void OnGUI()
	{
		if (!showGUI)
			return;

		GUILayout.BeginArea(new Rect(5, 5, 250, 800));
		GUI.color = Color.white;
		GUI.backgroundColor = Color.white;
		GUI.contentColor = Color.white;
		// This matches the 60 × 60 × 4 seconds added in Update.
		GUILayout.Label("Added 4 hours", guiStyle);
		GUILayout.EndArea();
	}
}
