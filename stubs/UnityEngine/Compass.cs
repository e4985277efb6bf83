// Stand-in for UnityEngine.Compass: the heading the host reports (Host.CompassHeading).
namespace UnityEngine
{
    public sealed class Compass
    {
        internal float heading;

        public bool enabled { get; set; }

        public float magneticHeading
        {
            get { return heading; }
        }
    }
}
