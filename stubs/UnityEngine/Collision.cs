// Stand-in for UnityEngine.Collision: what one object is told about another it touches, as the host delivers it
// (Host.Collide) or the contact step finds it: the other's collider, body and object, the relative velocity and one
// contact point.
namespace UnityEngine
{
    public class Collision
    {
        // The contact is on the other's collider box nearest this object's centre; its normal points toward this
        // object.
        internal Collision(GameObject self, GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
            rigidbody = other.GetComponentInParent<Rigidbody>();
            Rigidbody own = self.GetComponentInParent<Rigidbody>();
            relativeVelocity = (own == null ? Vector3.zero : own.velocity) - (rigidbody == null ? Vector3.zero : rigidbody.velocity);
            Vector3 centre = self.transform.position;
            Vector3 point = collider == null ? other.transform.position : collider.bounds.ClosestPoint(centre);
            Vector3 normal = centre - point;
            if (normal == Vector3.zero) normal = centre - other.transform.position;
            contacts = new[] { new ContactPoint(point, normal.normalized) };
        }

        // From the contact step: the two colliders, and the contact it found (none given: as above).
        internal Collision(Collider self, Collider other, ContactPoint[] found) : this(self.gameObject, other.gameObject)
        {
            collider = other;
            if (found != null) contacts = found;
        }

        public GameObject gameObject { get; private set; }

        public Collider collider { get; private set; }

        public Rigidbody rigidbody { get; private set; }

        public Vector3 relativeVelocity { get; private set; }

        public ContactPoint[] contacts { get; private set; }
    }
}
