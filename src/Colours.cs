/*
 * Turns hue, saturation and lightness into an RGB Color. Each channel comes from HueToChannel,
 * with the hue shifted by a third of the circle for red and blue.
 */
using UnityEngine;

/// <summary>
/// Colour helpers. Hue, saturation and lightness all run from 0 to 1.
/// </summary>
public static class Colours
{
	public static Color HSLToRGB (double h, double s, double l)
	{
		// With no saturation, every channel equals the lightness, giving grey.
		if (s <= 0) {
			return new Color((float)l, (float)l, (float)l);
		}

		double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
		double p = 2 * l - q;
		return new Color((float)HueToChannel(p, q, h + 1.0 / 3), (float)HueToChannel(p, q, h), (float)HueToChannel(p, q, h - 1.0 / 3));
	}

	static double HueToChannel (double p, double q, double t)
	{
		// Wraps t into 0..1, so h + 1/3 above 1 or h - 1/3 below 0 still works.
		t -= System.Math.Floor(t);
		if (t < 1.0 / 6) return p + (q - p) * 6 * t;
		if (t < 0.5) return q;
		if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
		return p;
	}
}
