// Stand-in for UnityEngine.PlayMode: what Animation.Play stops first.
namespace UnityEngine
{
    public enum PlayMode
    {
        StopAll = 4
    }
}
