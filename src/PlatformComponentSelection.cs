using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// At Start, switches listed components on or off by platform. The editor lists apply in the Unity
/// editor and in macOS or Windows standalone players, the iOS lists apply on iPhone players, and
/// other platforms are left unchanged.
/// </summary>
public class PlatformComponentSelection : MonoBehaviour {
	public List<MonoBehaviour> iosEnable = new List<MonoBehaviour>();
	public List<MonoBehaviour> iosDisable = new List<MonoBehaviour>();
	public List<MonoBehaviour> editorEnable = new List<MonoBehaviour>();
	public List<MonoBehaviour> editorDisable = new List<MonoBehaviour>();

	/// <summary>
	/// Each enable list runs before its disable list, so a component named in both ends up
	/// disabled.
	/// </summary>
	void Start () {
	if (Application.isEditor || Application.platform ==  RuntimePlatform.OSXPlayer
		|| Application.platform == RuntimePlatform.WindowsPlayer) {
			foreach (MonoBehaviour mb in editorEnable) {
				mb.enabled = true;
			}
			foreach (MonoBehaviour mb in editorDisable) {
				mb.enabled = false;
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			foreach (MonoBehaviour mb in iosEnable) {
				mb.enabled = true;
			}
			foreach (MonoBehaviour mb in iosDisable) {
				mb.enabled = false;
			}
		}
	}

	void Update () {
	}
}
