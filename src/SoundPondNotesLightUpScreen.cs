/*
 * LightUp makes the sprite fully opaque, then a coroutine lowers its alpha by 1/fadeOutTime per
 * second, clamped at zero.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof( UISprite ) )]
public class SoundPondNotesLightUpScreen : MonoBehaviour 
{
	private UISprite sprite;
	public float fadeOutTime = 1f;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<UISprite>();
	}
	
	// Start fading out the sprite.
	public void LightUp () 
	{
		// Halts any running fade so two coroutines never lower the alpha together.
		StopAllCoroutines();
		sprite.alpha = 1f;
		StartCoroutine( FadeAlpha() );
	}

	IEnumerator FadeAlpha()
	{
		float rate = 1f / fadeOutTime;

		while ( sprite.alpha > 0f )
		{
			sprite.alpha -= rate * Time.deltaTime;
			if ( sprite.alpha < 0f ) 
			{
				sprite.alpha = 0f;
			}
			yield return null;
		}

		yield return null;

	}
}
