/*
 * Two passes over the sources: the first prepares each one and totals vertices and triangle
 * indices to size the arrays, the second copies each source's data back to back. Normals, UVs and
 * colours go at the vertex offset, so they line up only if each matches its source's Vertices
 * length.
 */
using UnityEngine;
using System.Collections.Generic;

    /// <summary>
    /// Joins the meshes of several makers into one. Each source's triangle indices are moved past
    /// the vertices of the sources before it.
    /// </summary>
    public class Merge : MeshMaker
    {
        /// <summary>
        /// Read in list order, which sets where each source's vertices land.
        /// </summary>
        List<MeshMaker> sources;

        public Merge(List<MeshMaker> sources)
        {
            this.sources = sources;
        }

        protected override void PrepMeshDataInternal()
        {
            int vertexCount = 0;
            int triangleCount = 0;
            foreach (MeshMaker source in sources)
            {
                // Sources are prepared in the counting pass, so the copy pass reads the arrays
                // that were counted.
                source.PrepMeshData();
                vertexCount += source.Vertices.Length;
                triangleCount += source.Triangles.Length;
            }

            Vertices = new Vector3[vertexCount];
            Normals = new Vector3[vertexCount];
            UVs1 = new Vector2[vertexCount];
            UVs2 = new Vector2[vertexCount];
            MyColours = new Color[vertexCount];
            Triangles = new int[triangleCount];

            int vertexOffset = 0;
            int triangleOffset = 0;
            foreach (MeshMaker source in sources)
            {
                source.Vertices.CopyTo(Vertices, vertexOffset);
                source.Normals.CopyTo(Normals, vertexOffset);
                source.UVs1.CopyTo(UVs1, vertexOffset);
                source.UVs2.CopyTo(UVs2, vertexOffset);
                source.MyColours.CopyTo(MyColours, vertexOffset);

                for (int i = 0; i < source.Triangles.Length; i++)
                {
                    // With sources of 4 and 3 vertices, the second's index 0 becomes 4 and its
                    // index 2 becomes 6.
                    Triangles[triangleOffset + i] = source.Triangles[i] + vertexOffset;
                }

                vertexOffset += source.Vertices.Length;
                triangleOffset += source.Triangles.Length;
            }
        }
    }
