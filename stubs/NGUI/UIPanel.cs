// Stand-in for NGUI's UIPanel (3.0-era API): the widgets below it, drawn together (not while disabled), clipped to
// clipRange; onChange tells when their look changed.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnChangeDelegate();

    public OnChangeDelegate onChange;

    [SerializeField]
    Vector4 clipRangeValue;

    // Centre x, y and size x, y of the clipped area.
    public Vector4 clipRange
    {
        get { return clipRangeValue; }
        set { clipRangeValue = value; }
    }

    // The panel rebuilds once a frame, after the scripts' updates, when a widget below it changed.
    void LateUpdate()
    {
        bool rebuilt = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (!w.changed) continue;
            w.changed = false;
            rebuilt = true;
        }
        if (rebuilt && onChange != null) onChange();
    }
}
