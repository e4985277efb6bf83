using UnityEngine;
	using System.Collections;

	/// <summary>
	/// Generic script for fading NGUI elements
	/// </summary>
	public class FadeNGUIElement: MonoBehaviour
	{
		
	UISprite sprite;
	UILabel label;
	
	/// <summary>
	/// Components are cached on every enable, so the object needs to be enabled before the
	/// coroutines run.
	/// </summary>
	void OnEnable(){
		sprite = gameObject.GetComponent<UISprite>();
		label = gameObject.GetComponent<UILabel>();
	}

	// Should allow either or both of the sprite and label to be used
	// Fade the element over time
	public IEnumerator FadeElementsIn(float fadeTime){

		if(sprite != null && label != null){
			while(sprite.alpha < 1.0f){

				sprite.alpha += (1.0f / fadeTime) * Time.deltaTime;
				label.alpha += (1.0f / fadeTime) * Time.deltaTime;

				yield return null;
			}
		}else if(sprite != null){
			while(sprite.alpha < 1.0f){

				sprite.alpha += (1.0f / fadeTime) * Time.deltaTime;
	
				yield return null;
			}
		}else if(label != null){
			while(label.alpha < 1.0f){

				label.alpha += (1.0f / fadeTime) * Time.deltaTime;
	
				yield return null;
			}
		}else{
	
			yield break;
		}
	}


	// Fade the element over time
	public IEnumerator FadeElementsOut(float fadeTime){

		if(sprite != null && label != null){
			while(sprite.alpha > 0.0f){

				sprite.alpha -= (1.0f / fadeTime) * Time.deltaTime;
				label.alpha -= (1.0f / fadeTime) * Time.deltaTime;

				yield return null;
			}
		}else if(sprite != null){
			while(sprite.alpha > 0.0f){

				sprite.alpha -= (1.0f / fadeTime) * Time.deltaTime;
	
				yield return null;
			}
		}else if(label != null){
			while(label.alpha > 0.0f){

				label.alpha -= (1.0f / fadeTime) * Time.deltaTime;
	
				yield return null;
			}
		}else{
	
			yield break;
		}
	}
	}
