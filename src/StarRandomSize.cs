/*
 * On each start-up from recycling, caches the tk2dSprite once and gives it a uniform scale picked
 * at random between minScale and maxScale.
 */
using UnityEngine;

public class StarRandomSize : StartUpShutDownBehaviour
{
	private tk2dSprite sprite;
	public float minScale = 1f;
	public float maxScale = 8f;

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
		
		sprite.scale = Random.Range(minScale, maxScale) * Vector3.one;
	}
}
