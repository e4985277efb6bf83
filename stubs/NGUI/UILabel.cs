// Stand-in for NGUI's UILabel (3.0-era API): a widget drawing a text in a bitmap font.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    string textValue = "";
    [SerializeField]
    UIFont fontValue;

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
}
