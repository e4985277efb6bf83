// Stand-in for UnityEngine.MeshFilter: holds the mesh a renderer draws. Reading mesh gives this filter its own
// copy of the shared mesh first (a new empty mesh when there is none), as Unity does.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        [SerializeField]
        Mesh sharedMeshValue;
        bool ownsMesh;

        public Mesh sharedMesh
        {
            get { return sharedMeshValue; }
            set
            {
                sharedMeshValue = value;
                ownsMesh = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (sharedMeshValue == null)
                {
                    sharedMeshValue = new Mesh();
                    ownsMesh = true;
                }
                else if (!ownsMesh)
                {
                    Mesh copy = (Mesh)sharedMeshValue.CloneAsset();
                    copy.name = sharedMeshValue.name + " Instance";
                    sharedMeshValue = copy;
                    ownsMesh = true;
                }
                return sharedMeshValue;
            }
            set
            {
                sharedMeshValue = value;
                ownsMesh = true;
            }
        }
    }
}
