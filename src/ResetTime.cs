using UnityEngine;

/// <summary>
/// Reset time cheat, to be deleted
/// </summary>

[RequireComponent(typeof(UIButton))]
public class ResetTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// called by UIEventListener, which is somewhat inefficent
	// until we include UILabels as UIButtons.
	void OnClick()
	{
		// Time is made current first, then the rate goes back to normal 1x.
		TimeController.MakeTimeCurrent();
		TimeController.SetTimeRate(1.0f);
	}
}
