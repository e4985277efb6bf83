/*
 * Flashes a full-screen UISprite: it fades alpha in, holds it, fades it out and hides the sprite
 * again. iTween calls the onupdate and oncomplete methods by name on this object, so MyTweenUpdate
 * writes each alpha and FadeOutEffect starts the second tween.
 */
using UnityEngine;
using System.Collections;

public class MeteoriteScreenFlash : MonoBehaviour {
    public GameObject screenFillObj;
    public float timeToFullFill = 2;
    public float timeToRemainFull = 1;
    public float timeToFadeOut = 1;

    private Hashtable fadeInHT;
    private Hashtable fadeOutHT;

    private UISprite screenFill;

	// Use this for initialization
	void Start () {
        screenFill = screenFillObj.GetComponent<UISprite>();
        ResetScreenFlash();
    }
	
    private void SetTheSkyAblaze() {

        screenFillObj.SetActive(true);
    
        // The fade-out table is built here too, before the first tween starts, because
        // FadeOutEffect only replays it.
        fadeInHT = new Hashtable();
        fadeInHT.Add("from", 0f);
        fadeInHT.Add("to", 1f);
        fadeInHT.Add("time", timeToFullFill);
        fadeInHT.Add("easetype", "linear");
        fadeInHT.Add("oncomplete", "FadeOutEffect");
        fadeInHT.Add("onupdate", "MyTweenUpdate");
        
        fadeOutHT = new Hashtable();
        fadeOutHT.Add("from", 1f);
        fadeOutHT.Add("to", 0f);
        fadeOutHT.Add("time", timeToFadeOut);
        // The delay keeps the sprite at full alpha. With the defaults the flash lasts 2 s in, 1 s
        // held and 1 s out.
        fadeOutHT.Add("delay", timeToRemainFull);
        fadeOutHT.Add("easetype", "easeOutQuart");
        fadeOutHT.Add("oncomplete", "ResetScreenFlash");
        fadeOutHT.Add("onupdate", "MyTweenUpdate");

        iTween.ValueTo(gameObject, fadeInHT);
    }

    private void FadeOutEffect() {
        iTween.ValueTo(gameObject, fadeOutHT);
    }

    private void MyTweenUpdate(float newValue) {
        screenFill.alpha = newValue;
    }

    private void ResetScreenFlash() {
        screenFill.alpha = 0;
        screenFillObj.SetActive(false);
    }
}
