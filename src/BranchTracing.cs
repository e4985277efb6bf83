/*
 * Builds a flat ribbon mesh along a stem's node list. Each node gives one centre vertex and two
 * side vertices, and each pair of consecutive nodes is joined by four triangles.
 */
using UnityEngine;

    public class BranchTracing : MeshMaker
    {
        PlantStem myBranch;

        public BranchTracing(PlantStem myBranch)
        {
            this.myBranch = myBranch;
        }

        protected override void PrepMeshDataInternal()
        {
            // Each node owns three vertices: index i*3 is the centre, i*3+1 the left edge and
            // i*3+2 the right edge.
            Normals = new Vector3[myBranch.Nodes.Count * 3];
            Vertices = new Vector3[myBranch.Nodes.Count * 3];
            UVs1 = new Vector2[myBranch.Nodes.Count * 3];
            UVs2 = new Vector2[myBranch.Nodes.Count * 3];
            MyColours = new Color[myBranch.Nodes.Count * 3];
            // There are twelve indices (four triangles) per node, but only the first Count-1 nodes
            // write theirs.
            Triangles = new int[myBranch.Nodes.Count * 3 * 4];
            for (int i = 0; i < myBranch.Nodes.Count; i++)
            {
                Vertices[i * 3] = myBranch.Nodes[i].Position;
                // The edges sit Thickness away from the centre along the node's rotated right
                // axis, so the ribbon's full width is twice Thickness.
                Vertices[i * 3 + 1] = myBranch.Nodes[i].Position - myBranch.Nodes[i].Rotation * Vector3.right * myBranch.Nodes[i].Thickness;
                Vertices[i * 3 + 2] = myBranch.Nodes[i].Position + myBranch.Nodes[i].Rotation * Vector3.right * myBranch.Nodes[i].Thickness;

                Normals[i * 3] = Vector3.back;
                // Edge normals start from Vector3.back and lean toward their own side before being
                // normalised.
                Normals[i * 3 + 1] = (Vector3.back + myBranch.Nodes[i].Rotation * Vector3.left).normalized;
                Normals[i * 3 + 2] = (Vector3.back + myBranch.Nodes[i].Rotation * Vector3.right).normalized;

                // The last node has no next node to join to.
                if (i != myBranch.Nodes.Count - 1)
                {

                    // The quad between nodes i and i+1 is split at the centre line into a left
                    // half (first two triangles) and a right half (last two). For example, i=0
                    // gives 0,4,1 / 0,3,4 / 0,2,5 / 0,5,3.
                    Triangles[i * 12] = i * 3;
                    Triangles[i * 12 + 1] = (i + 1) * 3 + 1;
                    Triangles[i * 12 + 2] = i * 3 + 1;
                    Triangles[i * 12 + 3] = i * 3;
                    Triangles[i * 12 + 4] = (i + 1) * 3;
                    Triangles[i * 12 + 5] = (i + 1) * 3 + 1;
                    Triangles[i * 12 + 6] = i * 3;
                    Triangles[i * 12 + 7] = i * 3 + 2;
                    Triangles[i * 12 + 8] = (i + 1) * 3 + 2;
                    Triangles[i * 12 + 9] = i * 3;
                    Triangles[i * 12 + 10] = (i + 1) * 3 + 2;
                    Triangles[i * 12 + 11] = (i + 1) * 3;

                }

            }
            
        }
    }
