/*
 * Prepares its source mesh and writes copies into new arrays. Vertices are mapped from the given
 * Transform's local space to world space and normals are turned by it, while UVs, colours and
 * indices pass through.
 */
using UnityEngine;

    public class TransformMesh : MeshMaker
    {

        Transform myTransform;

        MeshMaker source;

        public TransformMesh(Transform myTransform, MeshMaker source)
        {
            this.myTransform = myTransform;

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
                // TransformPoint applies position, rotation and scale. The Transform is read at
                // prep time, so moving it later does not change the prepared mesh.
                Vertices[i] = myTransform.TransformPoint(source.Vertices[i]);
                // TransformDirection ignores position and scale, so normals keep their length.
                Normals[i] = myTransform.TransformDirection(source.Normals[i]);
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
