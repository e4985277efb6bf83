/*
 * On a click message, flags both PC and gesture tutorials for reset.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugResetTutorials : MonoBehaviour
{
	void OnClick()
	{
		PCTutorials.DoResetAllTutorials = true;
		GestureTutorials.DoResetAllTutorials = true;
	}
}
