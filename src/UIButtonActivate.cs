using UnityEngine;

/// <summary>
/// Very simple script: sets the target object's active state to 'state' when the collider is clicked on.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;

    public bool state = true;

	void OnClick ()
	{
		// With no target assigned, clicks do nothing.
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
