using UnityEngine;

/// <summary>
/// Debug UILabel that displays the current time rate, to compare against states that differ with seconds per hour.
/// </summary>

public class RateDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// A UILabel must sit on this object. It is looked up and rewritten every frame.
		GetComponent<UILabel>().text = "Rate: " + TimeController.GetRate().ToString() + "x";
	}
}
