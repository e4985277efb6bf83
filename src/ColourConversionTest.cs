/*
 * Logs a colour through two round trips, RGB to HSL to RGB and RGB to HSB to RGB, so each result
 * can be compared with the input.
 */
using UnityEngine;

// http://en.wikipedia.org/wiki/HSV_color_space

public class ColourConversionTest : MonoBehaviour {
	public Color input = new Color(1, 0, 0); // red

	// Use this for initialization
	void Start () {
		Debug.Log("Step 1 RGB: " + input.r + ", " + input.g + ", " + input.b);

		ColourHSL hsl = new ColourHSL(input);
		Debug.Log("Step 2 HSL: " + hsl.h + ", " + hsl.s + ", " + hsl.l);

		Color rgb = hsl.ToRGB();
		Debug.Log("Step 3 RGB: " + rgb.r + ", " + rgb.g + ", " + rgb.b);

		// HSV value from HSL is lightness plus saturation times the smaller of L and 1 − L, so L
		// 0.5 and S 1 give 0.5 + 0.5 = 1.
		double V = hsl.l + hsl.s * ((hsl.l <= 0.5f ? hsl.l : 1.0f - hsl.l));
		Debug.Log("V: " + V);


		HSBColor hsb = HSBColor.FromColor(input);
		Debug.Log("Step 2b HSB: " + hsb.H + ", " + hsb.S + ", " + hsb.B);

		Color rgb2 = hsb.ToRGB;
		Debug.Log("Step 3b RGB: " + rgb2.r + ", " + rgb2.g + ", " + rgb2.b);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
