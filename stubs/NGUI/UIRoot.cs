// Stand-in for NGUI's UIRoot (3.0-era API): the top of a UI, which sets how many UI pixels a screen pixel spans.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
    }

    // FixedSize: the screen is manualHeight UI pixels high whatever its size. PixelPerfect: one UI pixel a screen
    // pixel, but for screens lower than minimumHeight or higher than maximumHeight, which are scaled to those.
    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 2048;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    // UI pixels a screen pixel, for a screen that many pixels high.
    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        if (scalingStyle == Scaling.FixedSize) return (float)manualHeight / height;
        if (height < minimumHeight) return (float)minimumHeight / height;
        if (height > maximumHeight) return (float)maximumHeight / height;
        return 1f;
    }

    // The same, for the screen as it is now.
    public float pixelSizeAdjustment
    {
        get { return GetPixelSizeAdjustment(Screen.height); }
    }
}
