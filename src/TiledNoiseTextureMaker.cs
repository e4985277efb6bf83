/*
 * Builds a greyscale texture that tiles seamlessly by sampling noise in one quadrant and mirroring
 * it into the other three. It then saves the texture as a PNG and sets IsDone for callers that
 * poll it.
 */
using UnityEngine;
using System.Collections;
using LibNoise;
using LibNoise.Unity;
using LibNoise.Unity.Generator;
using LibNoise.Unity.Operator;
using System.IO;


public class TiledNoiseTextureMaker
{
	public float BoostPlus = 0.25f;

	public float BoostMult = 3f;

	public Texture2D TheTexture{get; private set;}
	public bool IsDone{get; private set;}

	private float workingValue;
	
	private Color workingColour = new Color();

	public void Reset()
	{
		IsDone = false;
	}

	public IEnumerator MakeTexture (int width, int height, ModuleBase noiseModule)
	{
		IsDone = false;

		TheTexture = new Texture2D(width, height);

		for (int x = 0; x < width/2; x++)
		{
			for (int y = 0; y < height/2; y++)
			{
				// The noise is shifted, scaled and clamped to 0..1; with the defaults, a sample of
				// -0.1 gives 0.15*3 = 0.45.
				workingValue = Mathf.Clamp01(((float)noiseModule.GetValue(x, y, 0d) + BoostPlus)*BoostMult);

				workingColour.r = workingValue;
				workingColour.g = workingValue;
				workingColour.b = workingValue;
				workingColour.a = workingValue;

				TheTexture.SetPixel(x, y, workingColour);
				// Mirroring across both axes makes opposite edges match; for width 512, x = 0 also
				// fills x = 511.
				TheTexture.SetPixel(width-x-1, height-y-1, workingColour);
				TheTexture.SetPixel(width-x-1, y, workingColour);
				TheTexture.SetPixel(x, height-y-1, workingColour);
			}
		}

		TheTexture.Apply();

		byte[] myBytes = TheTexture.EncodeToPNG();
		string fileName = "noise " + Random.Range(1, 1000)+ ".png";
		File.WriteAllBytes(fileName, myBytes);

		// All the pixel work runs before this first yield, within a single frame, and IsDone turns
		// true one frame later.
		yield return null;

		IsDone = true;

		yield break;
	}
}
