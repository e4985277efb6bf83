/*
 * Leaves the geometry unchanged and instead stores, for each vertex, the offset that a twist about
 * the z axis would apply. UV1 holds the offset for turning one way and UV2 for turning the other,
 * so the mesh carries the displacement without being bent.
 */
using UnityEngine;

    public class TwistEncoded : MeshMaker
    {
        MeshMaker source;

        float twist = 30;

        public TwistEncoded(MeshMaker source, float twist)
        {
            this.source = source;
            this.twist = twist;
        }

        protected override void PrepMeshDataInternal()
        {
            source.PrepMeshData();
            Vertices = new Vector3[source.Vertices.Length];
            Normals = new Vector3[source.Normals.Length];
            Triangles = new int[source.Triangles.Length];
            UVs1 = new Vector2[source.Vertices.Length];
            UVs2 = new Vector2[source.Vertices.Length];
            MyColours = new Color[source.Vertices.Length];

            for (int i = 0; i < Vertices.Length; i++)
            {
                Vertices[i] = source.Vertices[i];
                Normals[i] = source.Normals[i];
                MyColours[i] = source.MyColours[i];

                Vector3 flatVertex = source.Vertices[i];
                // Only distance from the z axis counts, so a vertex's z value does not change its
                // angle.
                flatVertex.z = 0;
                float axisMag = flatVertex.magnitude;

                Quaternion rot = Quaternion.AngleAxis(axisMag * twist, Vector3.forward);

                Quaternion rot2 = Quaternion.AngleAxis(-axisMag * twist, Vector3.forward);

                // This stores the offset, not the rotated position. With twist 30, a vertex at
                // (1,0,0) turns 30 degrees and gives about (-0.134, 0.5).
                Vector3 xyUV = rot * source.Vertices[i] - Vertices[i];

                // The opposite rotation mirrors y, so the same vertex gives about (-0.134, -0.5).
                Vector3 xyUV2 = rot2 * source.Vertices[i] - Vertices[i];

                UVs1[i] = new Vector2(xyUV.x, xyUV.y);
                UVs2[i] = new Vector2(xyUV2.x, xyUV2.y);
            }

            for (int i = 0; i < Triangles.Length; i++)
            {
                Triangles[i] = source.Triangles[i];
            }

        }
    }
