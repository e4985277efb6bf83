/*
 * Prepares its source mesh and writes copies into new arrays with one offset added to every
 * vertex. Normals, UVs, colours and indices are copied unchanged.
 */
using UnityEngine;

    public class TranslateMesh : MeshMaker
    {
        Vector3 translation;

        MeshMaker source;

        public TranslateMesh(Vector3 translation, MeshMaker source)
        {
            this.translation = translation;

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
                // For example, an offset of (0,1,0) moves (2,0,0) to (2,1,0).
                Vertices[i] = translation + source.Vertices[i];
                // A shift does not change directions, so normals are copied as they are.
                Normals[i] = source.Normals[i];
                UVs1[i] = source.UVs1[i];
                UVs2[i] = source.UVs2[i];
                MyColours[i] = source.MyColours[i];
            }

            for (int i = 0; i < Triangles.Length; i++)
            {
                Triangles[i] = source.Triangles[i];
            }

        }
    }
