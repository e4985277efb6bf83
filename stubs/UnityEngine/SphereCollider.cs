// Stand-in for UnityEngine.SphereCollider: a sphere of the given local centre and radius, scaled by the object's
// largest scale axis as Unity does.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius)); }
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), l = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(l, ray.direction), k = l.sqrMagnitude - r * r, disc = b * b - k;
            distance = 0f;
            normal = Vector3.zero;
            if (k <= 0f || disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            if (distance <= 0f) return false;
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
    }
}
