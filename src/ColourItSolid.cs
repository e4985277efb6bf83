/*
 * Wraps another MeshMaker. Preparing it prepares the source first, copies the source's vertex,
 * normal, UV and triangle arrays, then gives every vertex one colour.
 */
using UnityEngine;

    /// <summary>
    /// Copies the source mesh with every vertex given the same colour.
    /// </summary>
    public class ColourItSolid : MeshMaker
    {
        MeshMaker source;
        Color colour;

        public ColourItSolid(MeshMaker source, Color colour)
        {
            this.source = source;
            this.colour = colour;
        }

        protected override void PrepMeshDataInternal()
        {
            source.PrepMeshData();
            // Clone gives this mesh its own arrays, so later writes here leave the source's arrays
            // alone.
            Vertices = (Vector3[])source.Vertices.Clone();
            Normals = (Vector3[])source.Normals.Clone();
            UVs1 = (Vector2[])source.UVs1.Clone();
            UVs2 = (Vector2[])source.UVs2.Clone();
            Triangles = (int[])source.Triangles.Clone();

            // One colour entry per cloned vertex keeps the colour array the same length as
            // Vertices.
            MyColours = new Color[Vertices.Length];
            for (int i = 0; i < MyColours.Length; i++)
            {
                MyColours[i] = colour;
            }
        }
    }
