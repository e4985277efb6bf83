/*
 * Draws a horizontally centred, vertically stacked button for each entry in sceneNames and loads
 * the scene whose button is clicked.
 */
using UnityEngine;

public class TestSceneLoadingMenu : MonoBehaviour {

	public string[] sceneNames;
	public string ignoreName = "Menu Scene";
	public float width = 0.7f;
	public float height = 0.08f;
	public float vSpacing = 0.05f;

	void OnGUI () {
		float actualWidth, actualHeight, actualVSpacingWidth;
		actualWidth = width*Screen.width;
		actualHeight = height*Screen.height;
		actualVSpacingWidth = vSpacing*Screen.height;
		for (int i=0; i<sceneNames.Length; i++) {
			// Sizes are screen fractions. At 1000 pixels high, button i's top is 50*(i+1) + 80*i,
			// giving 50, 180 and 310.
			Rect r = new Rect(
		    Screen.width / 2 - actualWidth / 2,
		    actualVSpacingWidth*(i+1) + actualHeight*i,
		    actualWidth,
		    actualHeight);

			if (GUI.Button(r, sceneNames[i])) {
				Application.LoadLevel(sceneNames[i]);
			}

		}

	}
}
