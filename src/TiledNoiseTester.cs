/*
 * Generates a tiling Perlin noise texture at start and shows it on this object's renderer once it
 * is ready.
 */
using UnityEngine;
using LibNoise;
using LibNoise.Unity;
using LibNoise.Unity.Generator;
using LibNoise.Unity.Operator;


[RequireComponent (typeof (Renderer))]
public class TiledNoiseTester : MonoBehaviour
{
	public double frequency = 0.02;
	public double lacunarity = 2.0;
	public double persistence = 0.5;
	public int octaves = 3;
	public int size = 512;
	public float boostMult = 1f;
	public float boostPlus = 0f;

	private bool assigned;
	private TiledNoiseTextureMaker noiseMaker;

	void Start()
	{
		noiseMaker = new TiledNoiseTextureMaker();
		noiseMaker.BoostMult = boostMult;
		noiseMaker.BoostPlus = boostPlus;

		// The boost values are copied before the coroutine starts because the maker reads them
		// while it builds the size by size texture.
		StartCoroutine(noiseMaker.MakeTexture(size, size, new Perlin(frequency, lacunarity, persistence, octaves, 2, QualityMode.High)));
	}

	void Update()
	{
		// Polls the maker each frame and assigns the texture only once, offset by a quarter in
		// each axis.
		if (assigned == false && noiseMaker.IsDone)
		{
			renderer.material.mainTexture = noiseMaker.TheTexture;
			renderer.material.mainTextureOffset = new Vector2(0.25f, 0.25f);
			assigned = true;
		}
	}
}
