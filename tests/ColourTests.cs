/*
 * Checks ColourConversionTest by reading back the values it logs after one frame. For (0.2, 0.6,
 * 0.4): max 0.6, min 0.2, difference 0.4; hue 60 × (0.2/0.4 + 2) = 150°; HSL lightness 0.4 and
 * saturation 0.4/0.8 = 0.5; HSB brightness 0.6 and saturation 0.4/0.6 = 2/3.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ColourTests
{
    /// <summary>
    /// Parses the last log line with the prefix as comma-separated floats.
    /// </summary>
    static float[] Logged(string prefix)
    {
        string line = Host.Log.Last(l => l.StartsWith(prefix));
        return line.Substring(prefix.Length).Split(',').Select(s => float.Parse(s.Trim())).ToArray();
    }

    [Fact]
    public void ConversionTestReturnsTheColourThroughHslAndHsb()
    {
        Host.Reset();
        GameObject go = new GameObject("Colour test");
        go.SetActive(false);
        go.AddComponent<ColourConversionTest>().input = new Color(0.2f, 0.6f, 0.4f);
        go.SetActive(true);

        Host.Frame();

        Assert.Equal(new[] { 0.2f, 0.6f, 0.4f }, Logged("Step 3 RGB: "), new Close());
        Assert.Equal(new[] { 0.2f, 0.6f, 0.4f }, Logged("Step 3b RGB: "), new Close());
        Assert.Equal(new[] { 150f / 360f, 0.5f, 0.4f }, Logged("Step 2 HSL: "), new Close());
        Assert.Equal(new[] { 150f / 360f, 2f / 3f, 0.6f }, Logged("Step 2b HSB: "), new Close());
    }

    class Close : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4f; }
        /// <summary>
        /// A constant hash sends every comparison on to Equals.
        /// </summary>
        public int GetHashCode(float f) { return 0; }
    }
}
