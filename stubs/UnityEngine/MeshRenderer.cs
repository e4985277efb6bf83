// Stand-in for UnityEngine.MeshRenderer: the renderer of the mesh in the object's MeshFilter.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
