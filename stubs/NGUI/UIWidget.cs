// Stand-in for NGUI's UIWidget (3.0-era API): a UI element's drawn state (colour and alpha, size in pixels).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    Color colorValue = Color.white;
    [SerializeField]
    int widthValue = 100;
    [SerializeField]
    int heightValue = 100;

    // Set when the look changes; the panel above reports it once (UIPanel.onChange). A new widget counts as changed.
    internal bool changed = true;

    public Color color
    {
        get { return colorValue; }
        set { colorValue = value; changed = true; }
    }

    // The colour's alpha, not clamped (as a Color's channels are not).
    public float alpha
    {
        get { return colorValue.a; }
        set { Color c = colorValue; c.a = value; color = c; }
    }

    public int width
    {
        get { return widthValue; }
        set { widthValue = value; changed = true; }
    }

    public int height
    {
        get { return heightValue; }
        set { heightValue = value; changed = true; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(widthValue, heightValue); }
    }

    // Snaps the widget to whole pixels of its parent's space.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
        changed = true;
    }
}
