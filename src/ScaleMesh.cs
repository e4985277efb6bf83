/*
 * Prepares its source mesh and writes copies of it into new arrays, with each vertex multiplied by
 * one uniform factor about the origin.
 */
using UnityEngine;

    public class ScaleMesh : MeshMaker
    {
        float scale;

        MeshMaker source;

        public ScaleMesh(float scale, MeshMaker source)
        {
            this.scale = scale;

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
                // For example, a scale of 0.5 moves (2,0,4) to (1,0,2).
                Vertices[i] = scale * source.Vertices[i];
                // For a uniform positive factor directions stay the same, so normals are copied
                // unchanged.
                Normals[i] = source.Normals[i];
                UVs1[i] = source.UVs1[i];
                UVs2[i] = source.UVs2[i];
                MyColours[i] = source.MyColours[i];
            }

            // Triangle indices still refer to the same vertex order, so they are copied one to
            // one.
            for (int i = 0; i < Triangles.Length; i++)
            {
                Triangles[i] = source.Triangles[i];
            }

        }
    }
