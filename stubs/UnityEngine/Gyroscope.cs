// Stand-in for UnityEngine.Gyroscope: the device's attitude and motion as the host reports them (Host.SetGyro).
namespace UnityEngine
{
    public sealed class Gyroscope
    {
        internal Quaternion attitudeValue = Quaternion.identity;
        internal Vector3 gravityValue;
        internal Vector3 userAccelerationValue;

        public bool enabled { get; set; }

        public Quaternion attitude
        {
            get { return attitudeValue; }
        }

        public Vector3 gravity
        {
            get { return gravityValue; }
        }

        public Vector3 userAcceleration
        {
            get { return userAccelerationValue; }
        }
    }
}
