// Stand-in for UnityEngine.Input: keys, buttons, mouse buttons, axes, touches and device sensors, all as the host
// sets them (Host.KeyDown, Host.SetAxis, Host.SetTouch, Host.Acceleration...). A press or release set between
// frames counts as "Down" or "Up" during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        // Held switches of one kind, with the frame each was last pressed and released in.
        internal sealed class Switches<T>
        {
            readonly HashSet<T> held = new HashSet<T>();
            readonly Dictionary<T, int> downIn = new Dictionary<T, int>(), upIn = new Dictionary<T, int>();

            internal void Set(T key, bool down)
            {
                if (down ? !held.Add(key) : !held.Remove(key)) return;
                (down ? downIn : upIn)[key] = Time.frameCount + 1;
            }

            internal bool Held(T key) { return held.Contains(key); }

            internal bool Down(T key) { int f; return downIn.TryGetValue(key, out f) && f == Time.frameCount; }

            internal bool Up(T key) { int f; return upIn.TryGetValue(key, out f) && f == Time.frameCount; }
        }

        internal static Switches<KeyCode> keys = new Switches<KeyCode>();
        internal static Switches<string> buttons = new Switches<string>();
        internal static Switches<int> mouseButtons = new Switches<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static Vector3 accelerationValue;
        internal static Vector3 mousePositionValue;
        internal static DeviceOrientation orientation;
        internal static string[] joystickNames = new string[0];
        static Gyroscope gyroscope = new Gyroscope();
        static Compass compassValue = new Compass();

        internal static void Reset()
        {
            keys = new Switches<KeyCode>();
            buttons = new Switches<string>();
            mouseButtons = new Switches<int>();
            axes.Clear();
            touchList.Clear();
            accelerationValue = mousePositionValue = Vector3.zero;
            orientation = DeviceOrientation.Unknown;
            joystickNames = new string[0];
            gyroscope = new Gyroscope();
            compassValue = new Compass();
        }

        public static bool GetKey(KeyCode key) { return keys.Held(key); }

        public static bool GetKeyDown(KeyCode key) { return keys.Down(key); }

        public static bool GetKeyUp(KeyCode key) { return keys.Up(key); }

        /// <summary>
        /// Any name counts as a button here, while Unity throws for a button name that its input
        /// manager does not define.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.Held(buttonName); }

        public static bool GetButtonDown(string buttonName) { return buttons.Down(buttonName); }

        public static bool GetMouseButton(int button) { return mouseButtons.Held(button); }

        public static bool GetMouseButtonDown(int button) { return mouseButtons.Down(button); }

        public static bool GetMouseButtonUp(int button) { return mouseButtons.Up(button); }

        /// <summary>
        /// The stored value comes back exactly as the host set it, or 0 for a name never set; Unity
        /// smooths keyboard axes over time and throws for an axis name that its input manager does
        /// not define.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static string[] GetJoystickNames()
        {
            return (string[])joystickNames.Clone();
        }

        public static Vector3 mousePosition
        {
            get { return mousePositionValue; }
        }

        public static Vector3 acceleration
        {
            get { return accelerationValue; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static DeviceOrientation deviceOrientation
        {
            get { return orientation; }
        }

        public static Gyroscope gyro
        {
            get { return gyroscope; }
        }

        public static Compass compass
        {
            get { return compassValue; }
        }
    }
}
