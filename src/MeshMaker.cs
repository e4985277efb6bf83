/*
 * Abstract base for generated meshes: a subclass fills the arrays in PrepMeshDataInternal, and
 * PrepMeshData runs that once until ResetPrep clears the flag. CreateMesh copies the arrays into a
 * new Mesh but does not call PrepMeshData, so call PrepMeshData first.
 */
using UnityEngine; 

public abstract class MeshMaker 
{
    public Vector3[] Vertices { get; protected set; }
    public Vector3[] Normals { get; protected set; }
    public Vector3[] Tangents { get; protected set; }
    public int[] Triangles { get; protected set; }
    public Vector2[] UVs1 { get; protected set; }
    public Vector2[] UVs2 { get; protected set; }
    public Color[] MyColours { get; protected set; }

    public bool HasBeenPrepped { get; protected set; }

    public void ResetPrep()
    {
        this.HasBeenPrepped = false;
    }

    public void PrepMeshData()
    {
        if (!this.HasBeenPrepped)
        {
            this.PrepMeshDataInternal();
            this.HasBeenPrepped = true;
        }

        return;
    }

    protected abstract void PrepMeshDataInternal();

    public Mesh CreateMesh()
    {
        // Initializer assignments run in the written order, so vertices are set before the
        // triangles that index into them. UVs1 goes to both uv and uv1, and Tangents is not
        // copied.
        Mesh result = new Mesh
        {
            vertices = this.Vertices,
            normals = this.Normals,
            triangles = this.Triangles,
            uv = this.UVs1,
            uv1 = this.UVs1,
            uv2 = this.UVs2,
            colors = this.MyColours
        };

        return result;
    }
}
