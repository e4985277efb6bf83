/*
 * Draws an outlined label at this object's screen position showing its cached descendant count,
 * and disables itself when child counts are switched off.
 */
using UnityEngine;

public class DisplayChildCount : MonoBehaviour {

	private int childCount = 0;

	void Update () {
		if (!ApplicationOptions.ShowChildCounts)
		{
			enabled = false; // don't even bother.
		}

		// Zero doubles as "not counted yet", so an object with no descendants is recounted every
		// frame.
		if (childCount == 0)
		{
			childCount = TransformHelpers.CountDecendants(transform);
		}
	
	}

	void OnGUI()
	{
		// Draw stuff in 3D, right?
		// http://answers.unity3d.com/questions/12515/gui-draw-3d-text.html

		Vector3 loc = Camera.main.WorldToScreenPoint(transform.position);
		// Screen points have y going up but GUI rects have y going down, so y is flipped before
		// drawing.
		loc.y = Screen.height - loc.y;
		GUI.color = Color.black;
		GUI.Label(new Rect(loc.x, loc.y, 200, 30), "Children: " + childCount.ToString());
		GUI.color = Color.white;
		GUI.Label(new Rect(loc.x - 1, loc.y - 1, 200, 30), "Children: " + childCount.ToString());
	}
}
