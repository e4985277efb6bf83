// Stand-in for NGUI's UISprite (3.0-era API): a widget drawing the named sprite of an atlas, in one of four ways.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    [SerializeField]
    Type typeValue;
    [SerializeField]
    string spriteNameValue;
    [SerializeField]
    UIAtlas atlasValue;

    // Virtual: the legacy sprite classes (UISlicedSprite...) fix it.
    public virtual Type type
    {
        get { return typeValue; }
        set { typeValue = value; changed = true; }
    }

    public string spriteName
    {
        get { return spriteNameValue; }
        set { spriteNameValue = value; changed = true; }
    }

    public UIAtlas atlas
    {
        get { return atlasValue; }
        set { atlasValue = value; changed = true; }
    }
}
