/*
 * On each start-up, caches the tk2dSprite once and colours it with Colours.HSLToRGB, passing a
 * random first argument, 1, and a random value between minBrightness and maxBrightness.
 */
using UnityEngine;

public class StarRandomTint : StartUpShutDownBehaviour
{
	public float minBrightness;
	public float maxBrightness;
	
	private tk2dSprite sprite;

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);

		if (sprite == null)
		{
			sprite = GetComponent<tk2dSprite>();
		}

		if (sprite == null)
		{
			Debug.LogError("Expecting a sprite and did not find one.");
		}

        sprite.color = Colours.HSLToRGB(Random.value, 1f, Random.Range(minBrightness, maxBrightness));
	}
}
