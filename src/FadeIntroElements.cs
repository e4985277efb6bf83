using UnityEngine;

	/// <summary>
	/// Handles fading in and out of UI in intro menu
	/// Specifically defines Title, Background, and Credits 
	/// </summary>
	public class FadeIntroElements : MonoBehaviour {

		public UISprite titleSprite;
		public UISprite bgSprite;
		public UILabel creditsLabel;
		
		// Control the fading: does it, how fast
		bool doFadeTitle = false;
		bool doFadeBG = false;
		bool doFadeCredits = false;
		bool doFadeInCredits = false;
		float titleFadeTime;
		float bgFadeTime;
		float creditsFadeTime;

		void Update () {
	
			// Title
			if(doFadeTitle){

				// If fading time is zero, skip the calculation
				if(titleFadeTime == 0.0f){
					titleSprite.alpha = 0;
					doFadeTitle = false;
				}else if(titleSprite.alpha > 0){ // If alpha of object to fade is greater 0, fade it out
					// Linear fade: a time of 2 lowers alpha by 0.5 per second. Alpha can go
					// slightly below 0 on the last frame.
					titleSprite.alpha -= (1.0f / titleFadeTime) * Time.deltaTime;
				}else{ // Otherwise, stop the fading
					doFadeTitle = false;
				}
			}
			
			// Background
			if(doFadeBG){
				
				// If fading time is zero, skip the calculation
				if(bgFadeTime == 0.0f){
					bgSprite.alpha = 0;
					doFadeBG = false;
				}else if(bgSprite.alpha > 0){ // If alpha of object to fade is greater 0, fade it out
					bgSprite.alpha -= (1.0f / bgFadeTime) * Time.deltaTime;
				}else{ // Otherwise, stop the fading
					doFadeBG = false;
				}
			}
			
			// Credits - credits has to be faded out occasionally because it runs for a while
			if(doFadeCredits){
				
				// If fading time is zero, skip the calculation
				if(creditsFadeTime == 0.0f){
					creditsLabel.alpha = 0;
					doFadeCredits = false;
				}else if(creditsLabel.alpha > 0){ // If alpha of object to fade is greater 0, fade it out
					creditsLabel.alpha -= (1.0f / creditsFadeTime) * Time.deltaTime;
				}else{ // Otherwise, stop the fading
					doFadeCredits = false;
				}
			}

			// Credits fading in
			if(doFadeInCredits){
				
				// If fading time is zero, skip the calculation
				if(creditsFadeTime == 0.0f){
					creditsLabel.alpha = 1.0f;
					doFadeInCredits = false;
				}else if(creditsLabel.alpha < 1.0f){ // If alpha of object to fade is below 1, fade it in
					creditsLabel.alpha += (1.0f / creditsFadeTime) * Time.deltaTime;
				}else{ // Otherwise, stop the fading
					doFadeInCredits = false;
				}
			}
			
		}
		
		// Fade out the title
		public void FadeOutTitle(float fadeTime){
			
			titleFadeTime = fadeTime;
			doFadeTitle = true;
		}
	
		// Fade out the background
		public void FadeOutBG(float fadeTime){
		
			bgFadeTime = fadeTime;
			doFadeBG = true;
		}
	
		// Fade out the credits
		public void FadeOutCredits(float fadeTime){
		
			creditsFadeTime = fadeTime;
			doFadeCredits = true;
			doFadeInCredits = false;
		}

		// Fade in the credits
	public void FadeInCredits(float fadeTime){
		
		creditsFadeTime = fadeTime;
		doFadeInCredits = true;
		doFadeCredits = false;
	}
		
	}
