// Stand-in for UnityEngine.DeviceOrientation: how the device is held, as the host reports it.
namespace UnityEngine
{
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
}
