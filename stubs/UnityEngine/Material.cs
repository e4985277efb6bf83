// Stand-in for UnityEngine.Material: a bag of named shader properties (colours, vectors, floats, textures),
// kept as set; nothing is drawn. A missing colour or vector reads as zero, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        // A material asset as a scene holds one (Host.NewMaterial).
        internal Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            vectors = new Dictionary<string, Vector4>(source.vectors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get
            {
                Texture t;
                return textures.TryGetValue("_MainTex", out t) ? t : null;
            }
            set { textures["_MainTex"] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get
            {
                Vector2 o;
                return offsets.TryGetValue("_MainTex", out o) ? o : Vector2.zero;
            }
            set { offsets["_MainTex"] = value; }
        }

        public void SetColor(string propertyName, Color color)
        {
            vectors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Vector4 v;
            return vectors.TryGetValue(propertyName, out v) ? (Color)v : new Color(0f, 0f, 0f, 0f);
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            vectors[propertyName] = vector;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.vectors = new Dictionary<string, Vector4>(vectors);
            copy.floats = new Dictionary<string, float>(floats);
            copy.textures = new Dictionary<string, Texture>(textures);
            copy.offsets = new Dictionary<string, Vector2>(offsets);
            return copy;
        }
    }
}
