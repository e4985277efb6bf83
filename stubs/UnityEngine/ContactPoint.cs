// Stand-in for UnityEngine.ContactPoint: a point where two colliders touch, with the normal toward the receiver.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal) : this()
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; private set; }

        public Vector3 normal { get; private set; }
    }
}
