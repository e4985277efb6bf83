/*
 * Each frame, enables exactly one of the two referenced camera controllers and disables the other.
 * In the Windows or macOS editor, a window wider than it is tall picks the landscape controller.
 * Otherwise a landscape device orientation picks it, and anything else picks the portrait
 * controller.
 */
using UnityEngine;
using RootMotion;

public class ActivateCameraType : MonoBehaviour 
{
    public ShuCameraPers p;
    public ShuCameraPersLandscape l;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Application.platform == RuntimePlatform.WindowsEditor && Screen.width > Screen.height)
        {
            l.enabled = true;
            p.enabled = false;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor && Screen.width > Screen.height)
        {
            l.enabled = true;
            p.enabled = false;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            l.enabled = true;
            p.enabled = false;
        }
        else
        {
            l.enabled = false;
            p.enabled = true;
        }
	}
}
