// Stand-in for UnityEngine.SystemInfo: the device's sensors as the host declares them (none by default: a desktop).
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        internal static bool accelerometer;
        internal static bool gyroscope;

        public static bool supportsAccelerometer
        {
            get { return accelerometer; }
        }

        public static bool supportsGyroscope
        {
            get { return gyroscope; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }
    }
}
