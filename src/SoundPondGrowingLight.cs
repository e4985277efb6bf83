/*
 * Scales and shows a sprite in time with the loudness of the AudioSource on the same object, and
 * shrinks and fades it once that source stops.
 */
using UnityEngine;

public class SoundPondGrowingLight : MonoBehaviour 
{
	public tk2dSprite sprite;
	
	public float scale = 1.0f;
	public float lerpTime = 2.0f;
	
	private float[] samples = new float[256];
	private Transform spriteTransform;
	
	void  Start ()
	{
		spriteTransform = sprite.transform;
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.0f);
	}
	
	void  Update ()
	{
		// A source playing at volume 0 matches neither branch, so the light keeps its size and
		// alpha.
		if(audio.isPlaying && audio.volume > 0.0f)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.7f);
			
			// Reads the latest 256 output samples of channel 0, whose mean absolute value is the
			// loudness; e.g. mean 0.1 at volume 0.5 with scale 20 gives a target scale of 1.
			audio.GetOutputData(samples, 0);
		 	float averageOutput = 0.0f;
		  
			for (int index = 0; index < samples.Length; index++)
			{ 
				averageOutput += Mathf.Abs(samples[index]); 
			}
			averageOutput /= samples.Length;
			
			spriteTransform.localScale = Vector3.Lerp(spriteTransform.localScale, Vector3.one * averageOutput * audio.volume * scale, Time.deltaTime * lerpTime);
		}
		else if(!audio.isPlaying)
		{
			if(sprite.color.a > 0.0f)
			{
				spriteTransform.localScale = Vector3.Lerp(spriteTransform.localScale, Vector3.zero, Time.deltaTime * lerpTime);
				sprite.color = Color.Lerp(sprite.color, new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.0f), Time.deltaTime * 2.0f);
			}
		}
	}
}
