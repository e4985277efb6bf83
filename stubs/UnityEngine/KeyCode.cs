// Stand-in for UnityEngine.KeyCode: the keys the game's scripts and the main scene name, with Unity's names and values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Tab = 9, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, C = 99, D = 100, E = 101, L = 108, P = 112, Q = 113, R = 114, S = 115, W = 119, X = 120, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F11 = 292, F12 = 293, LeftShift = 304, LeftAlt = 308
    }
}
