// Stand-in for NGUI's UILabel (3.0-era API): a widget drawing a text in a bitmap font or a dynamic (TrueType) font.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    string textValue = "";
    [SerializeField]
    UIFont fontValue;
    [SerializeField]
    Font trueTypeFontValue;
    [SerializeField]
    int fontSizeValue = 16;

    public string text
    {
        get { return textValue; }
        set { textValue = value; changed = true; }
    }

    public UIFont font
    {
        get { return fontValue; }
        set { fontValue = value; changed = true; }
    }

    public Font trueTypeFont
    {
        get { return trueTypeFontValue; }
        set { trueTypeFontValue = value; changed = true; }
    }

    // The dynamic font's size in pixels.
    public int fontSize
    {
        get { return fontSizeValue; }
        set { fontSizeValue = value; changed = true; }
    }

    // Fits the object's box collider, if it has one, to the label's size, so touches find it where it is drawn.
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(width, height, box.size.z);
    }
}
