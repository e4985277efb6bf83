using UnityEngine;

/// <summary>
/// Builds a child object that renders the mesh of meshProducer with material. Init builds it again
/// from scratch, replacing the previous child.
/// </summary>
public class MeshInstantiator : MonoBehaviour
{
    public MeshProducer meshProducer;
    public Material material;

    public GameObject InstanceGameObject { get; private set; }
    public MeshRenderer InstanceRenderer { get; private set; }

    public bool IsInstantiated
    {
        get { return InstanceGameObject != null; }
    }

    public void Init()
    {
        if (InstanceGameObject != null)
        {
            DestroyImmediate(InstanceGameObject);
        }

        MeshMaker maker = meshProducer.CreateMeshMaker();
        maker.PrepMeshData();

        InstanceGameObject = new GameObject(name + " Instance");
        InstanceGameObject.layer = gameObject.layer;
        Transform t = InstanceGameObject.transform;
        t.parent = transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;

        InstanceGameObject.AddComponent<MeshFilter>().mesh = maker.CreateMesh();
        InstanceRenderer = InstanceGameObject.AddComponent<MeshRenderer>();
        InstanceRenderer.sharedMaterial = material;
    }
}
