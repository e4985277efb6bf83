/*
 * Calls ImmersiveMode.AddCurrentActivity once, as this component awakes.
 */
using UnityEngine;

public class ImmersiveModeInitializer : MonoBehaviour {
	void Awake() {
		ImmersiveMode.AddCurrentActivity();
	}
}
