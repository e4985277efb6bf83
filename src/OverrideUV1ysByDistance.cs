/*
 * Prepares its source mesh and takes over the source's arrays without copying them. It then
 * rewrites each vertex's UV1 y to its distance from rootPos, remapped so that distMin gives 0 and
 * distMax gives 1.
 */
using UnityEngine;

    public class OverrideUV1ysByDistance : MeshMaker {

        MeshMaker source;

        Vector3 rootPos;
        float distMin;
        float distMax;

        public OverrideUV1ysByDistance(MeshMaker source, Vector3 rootPos, float distMin, float distMax)
        {
            this.source = source;
            this.rootPos = rootPos;
            this.distMin = distMin;
            this.distMax = distMax;
        }

        protected override void PrepMeshDataInternal()
        {
            source.PrepMeshData();
            // These are the same array objects as the source's, so the UV1 change below is also
            // seen through the source.
            Vertices = source.Vertices;
            Normals = source.Normals;
            MyColours = source.MyColours;
            UVs1 = source.UVs1;
            UVs2 = source.UVs2;
            Triangles = source.Triangles;

            for (int i = 0; i < Vertices.Length; i++)
            {
                // InverseLerp clamps its result: with min 2 and max 8, a distance of 5 gives 0.5
                // and a distance of 10 gives 1.
                UVs1[i].y = Mathf.InverseLerp(distMin, distMax, (Vertices[i] - rootPos).magnitude);
            }
        }

    }
