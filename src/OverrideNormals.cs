/*
 * Prepares its source mesh, then copies vertices, UVs, colours and triangles into fresh arrays
 * while replacing every normal with one fixed direction.
 */
using UnityEngine;

    public class OverrideNormals : MeshMaker
    {
        Vector3 newNormal;

        MeshMaker source;

        public OverrideNormals(Vector3 newNormal, MeshMaker source)
        {
            this.newNormal = newNormal;

            this.source = source;
        }

        protected override void PrepMeshDataInternal()
        {
            // The source is prepared first so that its arrays exist before they are read.
            source.PrepMeshData();
            Vertices = new Vector3[source.Vertices.Length];
            MyColours = new Color[source.Vertices.Length];
            Normals = new Vector3[source.Normals.Length];
            Triangles = new int[source.Triangles.Length];
            UVs1 = new Vector2[source.Vertices.Length];
            UVs2 = new Vector2[source.Vertices.Length];

            // Normals is sized from source.Normals but filled per vertex, so the loop requires the
            // two counts to match.
            for (int i = 0; i < Vertices.Length; i++)
            {
                Vertices[i] = source.Vertices[i];
                Normals[i] = newNormal;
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
