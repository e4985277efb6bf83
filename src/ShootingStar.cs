/*
 * Plays a one-shot star animation at random spots around the parent. Each shot picks a direction
 * and a distance and turns the sprite to face outward. Update then hides the sprite when the
 * animation stops and counts down a random wait before the next shot.
 */
using UnityEngine;



public class ShootingStar : StartUpShutDownBehaviour
{
	public float minPos;
	public float maxPos;

	private bool isShooting;
	public tk2dSpriteAnimator sprite;
	public float waitTimeMin = 1f;
	public float waitTimeMax = 10f;
	private float waitTimer;

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);

		BeginShoot();
	}

	void BeginShoot()
	{
		Vector3 pos2D = Random.insideUnitCircle.normalized;

		float ang = Vector3.Angle(Vector3.up, pos2D);
		// Vector3.Angle is unsigned, so the sign of x sets which way to turn; pos2D (1,0) gives
		// -90, which turns local up to face outward.
		ang *= -Mathf.Sign(pos2D.x);
		
		MyTransform.localPosition = pos2D * Random.Range(minPos, maxPos);
		MyTransform.localRotation = Quaternion.Euler(0, 0, ang);

		sprite.renderer.enabled = true;
		sprite.Play();

		isShooting = true;

		waitTimer = Random.Range(waitTimeMin, waitTimeMax);
	}

	// Update is called once per frame
	void Update()
	{
		if (MyTransform == null)
		{
			return;
		}

		if (isShooting)
		{
			// waiting for sprite
			if (sprite.Playing == false)
			{
				sprite.renderer.enabled = false;
				isShooting = false; 
			}
		}
		else
		{
			if (waitTimer > 0)
			{
				waitTimer -= Time.deltaTime;
			}
			else
			{
				BeginShoot();
			}
		}
	}
}
