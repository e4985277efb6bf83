// Stand-in for UnityEngine.SpringJoint: pulls its rigidbody and the connected one together with a damped spring
// while their distance is outside [minDistance, maxDistance], each fixed step before the bodies move.
namespace UnityEngine
{
    public class SpringJoint : Component
    {
        public Rigidbody connectedBody;
        public float spring = 2f;
        public float damper = 0.2f;
        public float minDistance;
        public float maxDistance;

        internal override void Attached()
        {
            Physics.Track(this);
        }

        internal void Pull()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body == null || connectedBody == null) return;
            Vector3 gap = connectedBody.position - body.position;
            float length = gap.magnitude;
            float stretch = length > maxDistance ? length - maxDistance : length < minDistance ? length - minDistance : 0f;
            if (stretch == 0f || length < 1e-6f) return;
            Vector3 dir = gap / length;
            Vector3 force = dir * (spring * stretch + damper * Vector3.Dot(connectedBody.velocity - body.velocity, dir));
            body.AddForce(force);
            connectedBody.AddForce(-force);
        }
    }
}
