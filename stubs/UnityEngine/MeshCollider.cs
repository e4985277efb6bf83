// Stand-in for UnityEngine.MeshCollider: the triangles of a mesh in the object's local space, taken from the object's
// MeshFilter when the collider is added. Rays hit either side of a triangle.
using System;

namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        [SerializeField]
        Mesh mesh;

        internal override void Attached()
        {
            base.Attached();
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null) mesh = filter.sharedMesh;
        }

        public override Bounds bounds
        {
            get { return mesh == null ? base.bounds : WorldBounds(mesh.bounds.min, mesh.bounds.max); }
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            if (mesh == null) return false;
            Matrix4x4 m = transform.worldToLocalMatrix;
            Vector3 o = m.MultiplyPoint3x4(ray.origin), d = m.MultiplyVector(ray.direction);
            if (!new Bounds(mesh.bounds.center, mesh.bounds.size + Vector3.one * 1e-3f).IntersectRay(new Ray(o, d))) return false;
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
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
