// Stand-in for UnityEngine.ScreenOrientation: which way up the screen is drawn.
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
}
