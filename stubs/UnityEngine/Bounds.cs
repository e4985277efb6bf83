// Stand-in for UnityEngine.Bounds (Unity 4 API): an axis-aligned box by centre and half size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        private Vector3 mid;
        private Vector3 half;

        public Bounds(Vector3 center, Vector3 size)
        {
            mid = center;
            half = size * 0.5f;
        }

        public Vector3 center
        {
            get { return mid; }
            set { mid = value; }
        }

        // Half the size.
        public Vector3 extents
        {
            get { return half; }
            set { half = value; }
        }

        public Vector3 size
        {
            get { return half * 2f; }
            set { half = value * 0.5f; }
        }

        public Vector3 min
        {
            get { return mid - half; }
            set { SetMinMax(value, max); }
        }

        public Vector3 max
        {
            get { return mid + half; }
            set { SetMinMax(min, value); }
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            half = (max - min) * 0.5f;
            mid = min + half;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public void Encapsulate(Bounds bounds)
        {
            SetMinMax(Vector3.Min(min, bounds.min), Vector3.Max(max, bounds.max));
        }

        // Points on the faces count as inside.
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        // Touching boxes count as intersecting.
        public bool Intersects(Bounds bounds)
        {
            Vector3 lo = min, hi = max, olo = bounds.min, ohi = bounds.max;
            return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.Min(Vector3.Max(point, min), max);
        }

        // Squared distance from point to the box; 0 inside.
        public float SqrDistance(Vector3 point)
        {
            return (ClosestPoint(point) - point).sqrMagnitude;
        }

        public bool IntersectRay(Ray ray)
        {
            float distance;
            return IntersectRay(ray, out distance);
        }

        // distance is how far along the ray it enters the box: 0 when the origin is inside.
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far || far < 0f) return false;
            }
            distance = Math.Max(near, 0f);
            return true;
        }

        public static bool operator ==(Bounds a, Bounds b) { return a.mid == b.mid && a.half == b.half; }
        public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Bounds b && mid.Equals(b.mid) && half.Equals(b.half);
        }

        public override int GetHashCode() { return HashCode.Combine(mid, half); }

        public override string ToString() { return "Center: " + mid + ", Extents: " + half; }
    }
}
