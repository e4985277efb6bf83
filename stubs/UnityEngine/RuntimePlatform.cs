// Stand-in for UnityEngine.RuntimePlatform: the platforms the game's scripts tell apart, with Unity's values.
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
}
