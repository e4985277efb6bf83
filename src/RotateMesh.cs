/*
 * Prepares its source mesh and writes rotated copies of its vertices and normals into new arrays,
 * carrying UVs, colours and triangle indices over unchanged.
 */
using UnityEngine;

    public class RotateMesh : MeshMaker
    {
        Quaternion rotation;

        MeshMaker source;

        public RotateMesh(Quaternion rotation, MeshMaker source)
        {
            this.rotation = rotation;

            this.source = source;
        }

        protected override void PrepMeshDataInternal()
        {
            source.PrepMeshData();
            Vertices = new Vector3[source.Vertices.Length];
            MyColours = new Color[source.Vertices.Length];
            Normals = new Vector3[source.Normals.Length];
            Triangles = new int[source.Triangles.Length];
            UVs1 = new Vector2[source.Vertices.Length];
            UVs2 = new Vector2[source.Vertices.Length];

            for (int i = 0; i < Vertices.Length; i++)
            {
                // The rotation is about the origin, so a vertex at (1,0,0) turned 90 degrees about
                // z lands at (0,1,0).
                Vertices[i] = rotation * source.Vertices[i];
                // Normals turn with the geometry so that they stay perpendicular to the rotated
                // surfaces.
                Normals[i] = rotation * source.Normals[i];
                UVs1[i] = source.UVs1[i];
                UVs2[i] = source.UVs2[i];
                MyColours[i] = source.MyColours[i];
            }

            // A rotation never mirrors, so the triangle winding is kept by copying the indices as
            // they are.
            for (int i = 0; i < Triangles.Length; i++)
            {
                Triangles[i] = source.Triangles[i];
            }

        }
    }
