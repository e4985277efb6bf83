/*
 * Plays the power-down screen effect on a full-screen UISprite: two quick flashes from clear to
 * full, then an easeOutQuart fade back to clear, after which the sprite is hidden. The tweens
 * chain through iTween oncomplete callbacks, named by string and called on this object, and each
 * update writes the alpha. MeteoriteOKToPowerDown is broadcast as the fade starts, not when it
 * ends.
 */
using UnityEngine;
using System.Collections;

public class MeteoriteScreenFlashPowerDown : MonoBehaviour {
    public GameObject screenFillObj;
    public float flashDuration = 0.1f;
    public float timeToFadeOut = 1;

    private Hashtable pdFlash1HT;
    private Hashtable pdFlash2HT;
    private Hashtable pdFadeOutHT;

    private UISprite screenFill;
    private PlayMakerFSM fsm;

	// Use this for initialization
	void Start () {
        fsm = GetComponent<PlayMakerFSM>();
        screenFill = screenFillObj.GetComponent<UISprite>();
        PDResetScreenFlash();
    }
	
    private void RemovePowerScreenEffect() {

        screenFillObj.SetActive(true);
    
        pdFlash1HT = new Hashtable();
        pdFlash1HT.Add("from", 0f);
        pdFlash1HT.Add("to", 1f);
        pdFlash1HT.Add("time", flashDuration);
        pdFlash1HT.Add("easetype", "linear");
        pdFlash1HT.Add("oncomplete", "PDFlash2");
        pdFlash1HT.Add("onupdate", "PDMyTweenUpdate");
        
        pdFlash2HT = new Hashtable();
        // Starting again from 0 drops the sprite to clear after the first flash, which makes the
        // second flash visible.
        pdFlash2HT.Add("from", 0f);
        pdFlash2HT.Add("to", 1f);
        pdFlash2HT.Add("time", flashDuration);
        // With the defaults the sequence is a 0.1 s flash, 0.1 s held at full, a 0.1 s flash and a
        // 1 s fade, about 1.3 s in all.
        pdFlash2HT.Add("delay", flashDuration);
        pdFlash2HT.Add("easetype", "linear");
        pdFlash2HT.Add("oncomplete", "PDFadeOutEffect");
        pdFlash2HT.Add("onupdate", "PDMyTweenUpdate");

        pdFadeOutHT = new Hashtable();
        pdFadeOutHT.Add("from", 1f);
        pdFadeOutHT.Add("to", 0f);
        pdFadeOutHT.Add("time", timeToFadeOut);
        pdFadeOutHT.Add("easetype", "easeOutQuart");
        pdFadeOutHT.Add("oncomplete", "PDResetScreenFlash");
        pdFadeOutHT.Add("onupdate", "PDMyTweenUpdate");

        iTween.ValueTo(gameObject, pdFlash1HT);
    }

    private void PDFlash1() {
        iTween.ValueTo(gameObject, pdFlash1HT);
    }

    private void PDFlash2() {
        iTween.ValueTo(gameObject, pdFlash2HT);
    }

    private void PDFadeOutEffect() {
        iTween.ValueTo(gameObject, pdFadeOutHT);
        PlayMakerFSM.BroadcastEvent("MeteoriteOKToPowerDown");
    }

    private void PDMyTweenUpdate(float newValue) {
        screenFill.alpha = newValue;
    }

    private void PDResetScreenFlash() {
        screenFill.alpha = 0;
        screenFillObj.SetActive(false);
    }
}
