// Stand-in for Vectrosity's VectorLine: a named line through an array of points, with its material, width and
// layer; MakeSpline fills the points along a curve through given points. Drawing is the renderer's part.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public string name;
        public Vector3[] points3;
        public Material material;
        public float lineWidth;
        public int layer;

        public VectorLine(string name, Vector3[] points, Material material, float width) : this(name, points, material, width, LineType.Continuous)
        {
        }

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType) : this(name, points, material, width, lineType, Joins.Fill)
        {
        }

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points3 = points;
            this.material = material;
            lineWidth = width;
        }

        // Writes segments + 1 points, evenly spaced in curve time, along a Catmull-Rom curve through the given
        // points (end points repeated for the end tangents).
        public void MakeSpline(Vector3[] splinePoints, int segments)
        {
            int sections = splinePoints.Length - 1;
            for (int i = 0; i <= segments; i++)
            {
                float u = (float)i * sections / segments;
                int k = Mathf.Min((int)u, sections - 1);
                float t = u - k;
                Vector3 p0 = splinePoints[Mathf.Max(k - 1, 0)], p1 = splinePoints[k], p2 = splinePoints[k + 1];
                Vector3 p3 = splinePoints[Mathf.Min(k + 2, sections)];
                points3[i] = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
            }
        }

        // Draws the line in world space as its points stand now.
        public void Draw3D()
        {
        }
    }
}
