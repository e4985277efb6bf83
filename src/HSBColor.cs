/*
 * Converts between RGB and hue, saturation, brightness. FromColor finds the brightest and dimmest
 * channels, and ToRGB maps the hue into one of six sectors.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness (HSV), each from 0 to 1, with alpha.
/// </summary>
public struct HSBColor
{
	public float H, S, B, A;

	public HSBColor (float h, float s, float b, float a)
	{
		H = h;
		S = s;
		B = b;
		A = a;
	}

	public static HSBColor FromColor (Color c)
	{
		float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
		float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		float delta = max - min;
		float hue = 0f;

		if (delta > 0f) {
			if (max == c.r) {
				hue = (c.g - c.b) / delta;
			} else if (max == c.g) {
				hue = 2f + (c.b - c.r) / delta;
			} else {
				hue = 4f + (c.r - c.g) / delta;
			}
			hue = Mathf.Repeat(hue / 6f, 1f);
		}
		// Brightness is the largest channel. Saturation is the spread over it, and is zero for
		// black, where max is 0.
		return new HSBColor(hue, max > 0f ? delta / max : 0f, max, c.a);
	}

	public Color ToRGB
	{
		get {
			// Each sixth of the hue is one sector. For example H = 0.5, S = 1, B = 1 gives sector
			// 3, f = 0 and p = 0, so case 3 returns (0, 1, 1).
			float sector = Mathf.Repeat(H, 1f) * 6f;
			int i = (int)Mathf.Floor(sector);
			float f = sector - i;
			float p = B * (1f - S);
			float q = B * (1f - S * f);
			float t = B * (1f - S * (1f - f));
			switch (i) {
			case 0: return new Color(B, t, p, A);
			case 1: return new Color(q, B, p, A);
			case 2: return new Color(p, B, t, A);
			case 3: return new Color(p, q, B, A);
			case 4: return new Color(t, p, B, A);
			// Repeat keeps the sector below 6, so this case is sector 5.
			default: return new Color(B, p, q, A);
			}
		}
	}
}
