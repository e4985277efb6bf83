// Stand-in for UnityEngine.Physics (Unity 4 API): gravity, the fixed-step integration of the scene's rigidbodies and
// springs, and Raycast against the enabled colliders of active objects. Collisions and triggers are delivered by the
// host (Host.Collide, Host.Trigger), or, once the host turns it on (Host.DetectContacts), by a small contact step:
// rigidbodies' spheres against the static boxes and meshes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 0.01f;
        static readonly List<Component> tracked = new List<Component>();
        static HashSet<Collider[]> touching = new HashSet<Collider[]>(new PairComparer());

        internal static bool contacts;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static Physics()
        {
            Scene.PhysicsStep += Step;
        }

        // Rigidbodies, colliders and springs register as they land on their objects.
        internal static void Track(Component c)
        {
            tracked.Add(c);
        }

        // The tracked components of type T that are live in the scene.
        static List<T> Live<T>() where T : Component
        {
            tracked.RemoveAll(c => c.destroyed);
            List<T> live = new List<T>();
            foreach (Component c in tracked)
            {
                if (c is T && c.gameObject.activeInHierarchy && !c.gameObject.InAsset) live.Add((T)c);
            }
            return live;
        }

        static void Step()
        {
            foreach (SpringJoint s in Live<SpringJoint>()) s.Pull();
            foreach (Rigidbody rb in Live<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
            if (contacts) Contact();
        }

        // Each moving rigidbody's sphere against each enabled static collider (one without a rigidbody) that it touches:
        // pushed out along the contact normal, its velocity into the surface removed; then OnCollisionEnter, Stay or
        // Exit to both, with that contact, as Host.Collide delivers them.
        static void Contact()
        {
            List<Collider> all = Live<Collider>();
            HashSet<Collider[]> now = new HashSet<Collider[]>(new PairComparer());
            List<Collision[]> found = new List<Collision[]>();
            foreach (Rigidbody rb in Live<Rigidbody>())
            {
                SphereCollider sphere = rb.GetComponent<SphereCollider>();
                if (rb.isKinematic || sphere == null || !sphere.enabled || sphere.isTrigger) continue;
                foreach (Collider c in all)
                {
                    Vector3 centre = sphere.transform.TransformPoint(sphere.center), point, normal;
                    float r = sphere.WorldRadius;
                    if (!c.enabled || c.isTrigger || !c.bounds.Intersects(new Bounds(centre, Vector3.one * (2f * (r + Skin))))) continue;
                    if (c.GetComponentInParent<Rigidbody>() != null || !c.Touch(centre, out point, out normal)) continue;
                    float depth = r - Vector3.Dot(centre - point, normal);
                    if (depth < -Skin) continue;
                    now.Add(new Collider[] { sphere, c });
                    found.Add(new[] { new Collision(sphere, c, new[] { new ContactPoint(point, normal) }),
                        new Collision(c, sphere, new[] { new ContactPoint(point, -normal) }) });
                    if (depth > 0f) rb.transform.position += normal * depth;
                    float into = Vector3.Dot(rb.velocity, normal);
                    if (into < 0f) rb.velocity -= normal * into;
                }
            }
            foreach (Collision[] told in found)
            {
                Collider sphere = told[1].collider, other = told[0].collider;
                Collide(touching.Contains(new[] { sphere, other }) ? "Stay" : "Enter", sphere.gameObject, other.gameObject, told[0], told[1]);
            }
            foreach (Collider[] pair in touching)
            {
                if (now.Contains(pair) || pair[0] == null || pair[1] == null) continue;
                Collide("Exit", pair[0].gameObject, pair[1].gameObject, new Collision(pair[0], pair[1], null), new Collision(pair[1], pair[0], null));
            }
            touching = now;
        }

        // A collision delivered to both objects: their rigidbodies wake, and each is told of the other.
        internal static void Collide(string phase, GameObject a, GameObject b, Collision toA, Collision toB)
        {
            foreach (GameObject go in new[] { a, b })
            {
                Rigidbody rb = go.GetComponentInParent<Rigidbody>();
                if (rb != null) rb.WakeUp();
            }
            Messages.Send(a, "OnCollision" + phase, toA);
            Messages.Send(b, "OnCollision" + phase, toB);
        }

        sealed class PairComparer : IEqualityComparer<Collider[]>
        {
            public bool Equals(Collider[] x, Collider[] y) { return ReferenceEquals(x[0], y[0]) && ReferenceEquals(x[1], y[1]); }

            public int GetHashCode(Collider[] pair) { return pair[0].GetHashCode() * 31 + pair[1].GetHashCode(); }
        }

        internal static void Reset()
        {
            tracked.Clear();
            touching.Clear();
            contacts = false;
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        // The nearest collider the ray enters within distance; a ray starting inside a shape does not hit it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (ray.direction == Vector3.zero) return false;
            bool hit = false;
            foreach (Collider c in Live<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                Vector3 normal;
                if (!c.Cast(ray, out d, out normal) || d > distance) continue;
                distance = d;
                hitInfo = new RaycastHit(ray.GetPoint(d), normal, d, c);
                hit = true;
            }
            return hit;
        }
    }
}
