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

        // The nearest point over the triangles; the normal points toward p (the triangle's when p lies on it).
        internal override bool Touch(Vector3 p, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            if (mesh == null) return false;
            Vector3 o = transform.worldToLocalMatrix.MultiplyPoint3x4(p), face = Vector3.zero;
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
            float best = float.PositiveInfinity;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
                Vector3 q = NearestOnTriangle(o, a, b, c);
                float d = (q - o).sqrMagnitude;
                if (d >= best) continue;
                best = d;
                point = q;
                face = Vector3.Cross(b - a, c - a);
            }
            if (float.IsPositiveInfinity(best)) return false;
            point = transform.TransformPoint(point);
            normal = (p - point).sqrMagnitude > 1e-10f ? (p - point).normalized : NormalToWorld(face);
            return true;
        }

        // Plain geometry: the nearest point to p on triangle abc, by the region of the triangle p projects into.
        static Vector3 NearestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0f && d2 <= 0f) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0f && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0f && d1 >= 0f && d3 <= 0f) return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0f && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0f && d2 >= 0f && d6 <= 0f) return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0f && d4 - d3 >= 0f && d5 - d6 >= 0f) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
            float sum = va + vb + vc;
            if (sum == 0f) return a;
            return a + ab * (vb / sum) + ac * (vc / sum);
        }
    }
}
