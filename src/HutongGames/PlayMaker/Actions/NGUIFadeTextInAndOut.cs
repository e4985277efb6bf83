/*
 * Fades an NGUI label in from alpha 0 to 1, holds it for the display time, then fades it back to 0
 * and finishes. Three bool flags select the phase in OnUpdate. Each phase hands over by clearing
 * its own flag and setting the next one.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Fade NGUI text in and out.")]
	public class NGUIFadeTextInAndOut : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Game Object containing an NGUI label.")]
		[CheckForComponentAttribute(typeof(UILabel))]
		public FsmOwnerDefault labelObj;
    
		public float fadeInTime = 2f;
		
        public float displayTime = 3f;

        public float fadeOutTime = 2f;

        UILabel label;
        
        /// <summary>
        /// The fade in is set back on entry, so re-entering after a full run fades the label in,
        /// holds it and fades it out again.
        /// </summary>
        bool doFadeIn = true;
        
        bool doDisplay = false;
        
        bool doFadeOut = false;
        
        float displayTimer;
        
        public override void OnEnter()
        {
        	label = Fsm.GetOwnerDefaultTarget(labelObj).GetComponent<UILabel>();
            label.alpha = 0f;
            doFadeIn = true;
        }

        public override void OnUpdate()
        {
            if (doFadeIn)
            {
                // Adding deltaTime divided by fadeInTime each frame reaches 1 after fadeInTime
                // seconds. With 2 s at 60 fps, each frame adds about 0.0083.
                label.alpha += 1 / fadeInTime * Time.deltaTime;
                if (label.alpha >= 1)
                {
                    doFadeIn = false;
                    doDisplay = true;
                    // Marks when the hold began, for the display phase to measure against.
                    displayTimer = Time.time;
                }

            }
            else if (doDisplay)
            {
                if (Time.time - displayTimer > displayTime)
                {
                    doDisplay = false;
                    doFadeOut = true;
                }
            }
            else if (doFadeOut)
            {
                // This mirrors the fade in, so alpha reaches 0 after fadeOutTime seconds.
                label.alpha -= 1 / fadeOutTime * Time.deltaTime;

                if (label.alpha <= 0)
                {
                	doFadeOut = false;
                	Finish();
                }
            }
        }
	}
}
