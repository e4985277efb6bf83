// Stand-in for UnityEngine.Screen (Unity 4 API): the display as the host sets it (Host.SetScreen; 1024x768 at
// 96 dpi, landscape, by default) and the settings the game writes to it.
namespace UnityEngine
{
    public sealed class Screen
    {
        internal static int widthValue;
        internal static int heightValue;
        internal static float dpiValue;
        internal static ScreenOrientation orientationValue;

        static Screen()
        {
            Reset();
        }

        public static int width
        {
            get { return widthValue; }
        }

        public static int height
        {
            get { return heightValue; }
        }

        public static float dpi
        {
            get { return dpiValue; }
        }

        public static ScreenOrientation orientation
        {
            get { return orientationValue; }
        }

        // Seconds without input before the device dims; SleepTimeout.NeverSleep keeps it on.
        public static int sleepTimeout { get; set; }

        public static bool showCursor { get; set; }

        public static bool lockCursor { get; set; }

        internal static void Reset()
        {
            widthValue = 1024;
            heightValue = 768;
            dpiValue = 96f;
            orientationValue = ScreenOrientation.LandscapeLeft;
            sleepTimeout = SleepTimeout.SystemSetting;
            showCursor = true;
            lockCursor = false;
        }
    }
}
