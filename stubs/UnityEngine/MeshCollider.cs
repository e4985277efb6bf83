// Stand-in for UnityEngine.MeshCollider: a collider of triangles in the object's local space. Rays hit either side
// of a triangle.
using System;

namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        // The triangles of the collider's mesh (to be read from sharedMesh once the Mesh stand-in is in): none yet.
        internal Vector3[] vertices;
        internal int[] triangles;

        public override Bounds bounds
        {
            get
            {
                if (vertices == null || vertices.Length == 0) return base.bounds;
                Vector3 min = vertices[0], max = vertices[0];
                foreach (Vector3 v in vertices)
                {
                    min = Vector3.Min(min, v);
                    max = Vector3.Max(max, v);
                }
                return WorldBounds(min, max);
            }
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            if (vertices == null || triangles == null) return false;
            Matrix4x4 m = transform.worldToLocalMatrix;
            Vector3 o = m.MultiplyPoint3x4(ray.origin), d = m.MultiplyVector(ray.direction);
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]], e1 = vertices[triangles[i + 1]] - a, e2 = vertices[triangles[i + 2]] - a;
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f) continue;
                Vector3 s = o - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(d, q) / det, t = Vector3.Dot(e2, q) / det;
                if (v < 0f || u + v > 1f || t <= 0f || t >= distance) continue;
                distance = t;
                Vector3 n = Vector3.Cross(e1, e2);
                normal = Vector3.Dot(n, d) > 0f ? -n : n;
            }
            if (float.IsPositiveInfinity(distance)) return false;
            normal = NormalToWorld(normal);
            return true;
        }
    }
}
