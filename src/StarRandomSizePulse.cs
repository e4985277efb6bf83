/*
 * Picks two random uniform scales at start-up, then each frame slerps the sprite between them,
 * bouncing back and forth.
 */
using UnityEngine;

public class StarRandomSizePulse : StartUpShutDownBehaviour
{
	private tk2dSprite sprite;
	public float minScale = 0.1f;
	public float maxScale = 2f;
	public float minSpeed = 1f;
	public float maxSpeed = 8f;

	private Vector3 myScaleDown;
	private Vector3 myScaleUp;
	private float myCurrentScaleT;
	private float timer;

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

		timer = 0f;
		myScaleUp = Random.Range(minScale, maxScale) * Vector3.one;
		myScaleDown = Random.Range(minScale, maxScale) * Vector3.one;
	}

	void Update()
	{
		// The speed is re-rolled every frame, so the pulse rate jitters; PingPong then folds the
		// timer into 0..1, so 1.3 becomes 0.7.
		timer += Time.deltaTime * Random.Range(minSpeed, maxSpeed);

		myCurrentScaleT = Mathf.PingPong(timer, 1f);

		if (sprite != null)
		{
			sprite.scale = Vector3.Slerp(myScaleDown, myScaleUp, myCurrentScaleT);
		}
	}
}
