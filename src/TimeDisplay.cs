using UnityEngine;

/// <summary>
/// Debug UILabel that displays the games time, to check sleep/wake cycle was correct.
/// </summary>

public class TimeDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// A UILabel must sit on this object. Its text is rewritten every frame.
		GetComponent<UILabel>().text = TimeController.GetTime().ToString();
	}
}
