/*
 * Prepares its source mesh and rotates each vertex and normal about a fixed axis. The angle grows
 * with the vertex's distance from the origin. Only positions, normals and indices are produced.
 */
using UnityEngine;

    public class Twist : MeshMaker
    {
        MeshMaker source;

        float twist = 30;
        Vector3 axis = Vector3.back;

        public Twist(MeshMaker source, float twist, Vector3 axis)
        {
            this.source = source;
            this.twist = twist;
            this.axis = axis;
        }

        protected override void PrepMeshDataInternal()
        {
            source.PrepMeshData();
            Vertices = new Vector3[source.Vertices.Length];
            Normals = new Vector3[source.Normals.Length];
            Triangles = new int[source.Triangles.Length];

            for (int i = 0; i < Vertices.Length; i++)
            {
                // twist is in degrees per unit of distance, so with twist 30 a vertex 2 units from
                // the origin turns 60 degrees.
                float axisMag = source.Vertices[i].magnitude;
                Quaternion rot = Quaternion.AngleAxis(axisMag * twist, axis);

                Vertices[i] = rot * source.Vertices[i];
                Normals[i] = rot * source.Normals[i];
            }

            for (int i = 0; i < Triangles.Length; i++)
            {
                Triangles[i] = source.Triangles[i];
            }

        }
    }
