// Stand-in for NGUI's UITable (3.0-era API): lays its children out in a grid of cells sized to their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    // Children a row (0: all in one row), and the space kept around each cell.
    public int columns;
    public Vector2 padding;

    // Places the active children left to right, then top down (y falls), in child order. A cell is as wide as the
    // widest child of its column and as high as the highest child of its row, a child's size being its largest widget.
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf) children.Add(child);
        }
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        float[] widths = new float[cols];
        float[] heights = new float[(children.Count + cols - 1) / cols];
        for (int i = 0; i < children.Count; i++)
        {
            foreach (UIWidget w in children[i].GetComponentsInChildren<UIWidget>())
            {
                widths[i % cols] = Mathf.Max(widths[i % cols], w.width);
                heights[i / cols] = Mathf.Max(heights[i / cols], w.height);
            }
        }
        for (int i = 0; i < children.Count; i++)
        {
            float x = padding.x, y = padding.y;
            for (int c = 0; c < i % cols; c++) x += widths[c] + 2f * padding.x;
            for (int r = 0; r < i / cols; r++) y += heights[r] + 2f * padding.y;
            children[i].localPosition = new Vector3(x, -y, children[i].localPosition.z);
        }
    }
}
