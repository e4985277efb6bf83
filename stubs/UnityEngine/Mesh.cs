// Stand-in for UnityEngine.Mesh (Unity 4 API): vertex, normal, UV, colour and triangle arrays, kept as given.
// Unity 4's uv1 is the second UV set, the same as uv2. The arrays come and go as copies, as in Unity.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Vector2[] uvs2 = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];
        Bounds box;

        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])norms.Clone(); }
            set { norms = Channel(value, "normals") ?? norms; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvs.Clone(); }
            set { uvs = Channel(value, "uv") ?? uvs; }
        }

        public Vector2[] uv1
        {
            get { return uv2; }
            set { uv2 = value; }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])uvs2.Clone(); }
            set { uvs2 = Channel(value, "uv2") ?? uvs2; }
        }

        public Color[] colors
        {
            get { return (Color[])cols.Clone(); }
            set { cols = Channel(value, "colors") ?? cols; }
        }

        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set { SetTriangles(value, 0); }
        }

        public Bounds bounds
        {
            get { return box; }
            set { box = value; }
        }

        // A per-vertex array must match the vertex count; otherwise an error is logged and the old one kept (null).
        T[] Channel<T>(T[] value, string channel)
        {
            if (value == null || value.Length == 0) return new T[0];
            if (value.Length == verts.Length) return (T[])value.Clone();
            Debug.LogError("Mesh." + channel + ": " + value.Length + " values for " + verts.Length + " vertices; not set.");
            return null;
        }

        // One submesh only: the game sets submesh 0.
        public void SetTriangles(int[] triangles, int submesh)
        {
            int[] list = triangles ?? new int[0];
            if (list.Length % 3 != 0)
            {
                Debug.LogError("Mesh triangles: " + list.Length + " indices is not a whole number of triangles; not set.");
                return;
            }
            foreach (int i in list)
            {
                if (i < 0 || i >= verts.Length)
                {
                    Debug.LogError("Mesh triangles: index " + i + " is past the " + verts.Length + " vertices; not set.");
                    return;
                }
            }
            tris = (int[])list.Clone();
            RecalculateBounds();
        }

        // A strip becomes a triangle list: every run of three indices a triangle, every other one turned round
        // to keep the winding, degenerate ones (two equal corners) dropped.
        public void SetTriangleStrip(int[] triangles, int submesh)
        {
            int[] strip = triangles ?? new int[0];
            int[] list = new int[Math.Max(0, strip.Length - 2) * 3];
            int n = 0;
            for (int i = 0; i + 2 < strip.Length; i++)
            {
                int a = strip[i], b = strip[i + 1], c = strip[i + 2];
                if (a == b || b == c || a == c) continue;
                list[n++] = (i & 1) == 0 ? a : b;
                list[n++] = (i & 1) == 0 ? b : a;
                list[n++] = c;
            }
            Array.Resize(ref list, n);
            SetTriangles(list, submesh);
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                box = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            box = b;
        }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy.verts = (Vector3[])verts.Clone();
            copy.norms = (Vector3[])norms.Clone();
            copy.uvs = (Vector2[])uvs.Clone();
            copy.uvs2 = (Vector2[])uvs2.Clone();
            copy.cols = (Color[])cols.Clone();
            copy.tris = (int[])tris.Clone();
            return copy;
        }
    }
}
