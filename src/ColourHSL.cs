using UnityEngine;

/// <summary>
/// A colour as hue, saturation and lightness, each from 0 to 1, keeping the alpha of the colour it
/// came from.
/// </summary>
public class ColourHSL
{
	public float h, s, l, a;

	public ColourHSL (float h, float s, float l, float a)
	{
		this.h = h;
		this.s = s;
		this.l = l;
		this.a = a;
	}

	public ColourHSL (Color c)
	{
		float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
		float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		float delta = max - min;

		l = (max + min) / 2f;
		a = c.a;
		if (delta <= 0f) {
			return;
		}

		s = l < 0.5f ? delta / (max + min) : delta / (2f - max - min);
		if (max == c.r) {
			h = (c.g - c.b) / delta;
		} else if (max == c.g) {
			h = 2f + (c.b - c.r) / delta;
		} else {
			h = 4f + (c.r - c.g) / delta;
		}
		h = Mathf.Repeat(h / 6f, 1f);
	}

	public Color ToRGB ()
	{
		Color c = Colours.HSLToRGB(h, s, l);
		c.a = a;
		return c;
	}

	/// <summary>
	/// A copy with the hue moved at random by up to half of hueRange either way.
	/// </summary>
	public ColourHSL Vary (float hueRange)
	{
		float newHue = Mathf.Repeat(h + Random.Range(-hueRange, hueRange) / 2f, 1f);
		return new ColourHSL(newHue, s, l, a);
	}
}
