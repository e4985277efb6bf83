using UnityEngine;

public class QuitOnKey : MonoBehaviour {

	public KeyCode key = KeyCode.Escape;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fires once on release; Application.Quit is ignored in the editor.
		if (Input.GetKeyUp(key)) {
			Application.Quit();
		}
	}
}
