// Stand-in for UnityEngine.Physics (Unity 4 API): gravity, the fixed-step integration of the scene's rigidbodies and
// springs, and Raycast against the enabled colliders of active objects. No collision detection: the host delivers
// collisions (Host.Collide, Host.Trigger).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly List<Component> tracked = new List<Component>();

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
        }

        internal static void Reset()
        {
            tracked.Clear();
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
