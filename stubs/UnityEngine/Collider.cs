// Stand-in for UnityEngine.Collider: the base of the shapes that Physics.Raycast tests (and the contact step, when
// the host turns it on).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        PhysicMaterial materialValue;

        internal override void Attached()
        {
            Physics.Track(this);
        }

        // This collider's own copy of its physic material, made on first use.
        public PhysicMaterial material
        {
            get { return materialValue ?? (materialValue = new PhysicMaterial { name = "Default (Instance)" }); }
            set { materialValue = value; }
        }

        // The axis-aligned box around the shape in world space.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // Whether the ray (unit direction, world space) enters the shape from outside, how far along it and with
        // what world normal.
        internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        // The point of the shape nearest p (world space) and the normal out of the shape there; false for shapes that
        // the contact step does not test.
        internal virtual bool Touch(Vector3 p, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            return false;
        }

        // A normal in this object's local space, in world space (the inverse transpose, for scaled objects).
        internal Vector3 NormalToWorld(Vector3 n)
        {
            Matrix4x4 m = transform.worldToLocalMatrix;
            return new Vector3(m.m00 * n.x + m.m10 * n.y + m.m20 * n.z, m.m01 * n.x + m.m11 * n.y + m.m21 * n.z,
                m.m02 * n.x + m.m12 * n.y + m.m22 * n.z).normalized;
        }

        // The box of the given local corners in world space.
        internal Bounds WorldBounds(Vector3 min, Vector3 max)
        {
            Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
            }
            return b;
        }
    }
}
