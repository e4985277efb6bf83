// Stand-in for UnityEngine.Renderer (Unity 4 API): what an object is drawn with, kept as state (nothing is drawn).
// Reading material gives this renderer its own copy of the shared material first, as Unity does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        bool enabledValue = true;
        [SerializeField]
        Material sharedMaterialValue;
        bool ownsMaterial;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterialValue; }
            set
            {
                sharedMaterialValue = value;
                ownsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (sharedMaterialValue != null && !ownsMaterial)
                {
                    Material copy = new Material(sharedMaterialValue);
                    copy.name = sharedMaterialValue.name + " (Instance)";
                    sharedMaterialValue = copy;
                    ownsMaterial = true;
                }
                return sharedMaterialValue;
            }
            set
            {
                sharedMaterialValue = value;
                ownsMaterial = true;
            }
        }

        [field: SerializeField]
        public bool castShadows { get; set; } = true;

        [field: SerializeField]
        public bool receiveShadows { get; set; } = true;

        [field: SerializeField]
        public string sortingLayerName { get; set; } = "Default";

        [field: SerializeField]
        public int sortingOrder { get; set; }
    }
}
