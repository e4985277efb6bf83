using UnityEngine;

/// <summary>
/// A component that describes a mesh by handing out a MeshMaker for it. A MeshInstantiator turns
/// that into a rendered object.
/// </summary>
public abstract class MeshProducer : MonoBehaviour
{
    public abstract MeshMaker CreateMeshMaker();
}
