/*
 * In Oscillate growth mode, ramps every active flower's maturity upward from 0 at speed per
 * second, clamped to 1, and restarts at 0 after passing 1.4. At speed 0.2 a cycle lasts 7 seconds,
 * the last 2 at full bloom.
 */
using UnityEngine;

public class PlantRootOscillateBlossoms : StartUpShutDownBehaviour 
{
	public PlantRoot myRoot;

	float minBloom = 0f;
	float maxBloom = 1.4f;
	
	public float speed = 0.2f;
	float currentBloom = -100;
	bool goingUp = true;

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);
		if (ApplicationOptions.PlantGrowthMode != PlantGrowthMode.Oscillate)
		{
			base.enabled = false;
		}
	}

	void Update()
	{
		if (myRoot.ActiveFlowers == null)
		{
			return;
		}

		// -100 marks the first frame.
		if (currentBloom == -100f)
		{
			currentBloom = minBloom;
		}

		if (goingUp)
		{
			currentBloom += Time.deltaTime * speed;

			if (currentBloom >= maxBloom)
			{
				currentBloom = minBloom;
			}
		}
		else
		{
			currentBloom -= Time.deltaTime * speed;
			
			if (currentBloom <= minBloom)
			{
				currentBloom = minBloom;

				goingUp = true;
			}
		}

		for (int f= 0; f < myRoot.ActiveFlowers.Count; f++)
			myRoot.ActiveFlowers[f].Maturity = Mathf.Clamp01( currentBloom );
	}
}
