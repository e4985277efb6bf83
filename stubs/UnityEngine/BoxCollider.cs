// Stand-in for UnityEngine.BoxCollider: a box of the given centre and size in the object's local space.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBounds(center - size * 0.5f, center + size * 0.5f); }
        }

        // Slab test in local space; the local direction keeps the world scale, so distances stay world distances.
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Matrix4x4 m = transform.worldToLocalMatrix;
            Vector3 o = m.MultiplyPoint3x4(ray.origin) - center, d = m.MultiplyVector(ray.direction);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 face = Vector3.zero;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(size[i]) * 0.5f;
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (Math.Abs(o[i]) > half) return false;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    float side = d[i] > 0f ? -1f : 1f;
                    face = new Vector3(i == 0 ? side : 0f, i == 1 ? side : 0f, i == 2 ? side : 0f);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near <= 0f) return false;
            distance = near;
            normal = NormalToWorld(face);
            return true;
        }

        // Toward p from the nearest point outside; from inside, out of the nearest face.
        internal override bool Touch(Vector3 p, out Vector3 point, out Vector3 normal)
        {
            Vector3 local = transform.worldToLocalMatrix.MultiplyPoint3x4(p) - center;
            float[] q = { local.x, local.y, local.z }, n = new float[3];
            bool inside = true;
            int nearest = 0;
            float gap = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(size[i]) * 0.5f;
                if (Math.Abs(q[i]) > half)
                {
                    q[i] = Math.Sign(q[i]) * half;
                    inside = false;
                }
                else if (half - Math.Abs(q[i]) < gap)
                {
                    gap = half - Math.Abs(q[i]);
                    nearest = i;
                }
            }
            if (inside)
            {
                n[nearest] = q[nearest] < 0f ? -1f : 1f;
                q[nearest] = n[nearest] * Math.Abs(size[nearest]) * 0.5f;
            }
            point = transform.TransformPoint(new Vector3(q[0], q[1], q[2]) + center);
            normal = inside ? NormalToWorld(new Vector3(n[0], n[1], n[2])) : (p - point).normalized;
            return true;
        }
    }
}
