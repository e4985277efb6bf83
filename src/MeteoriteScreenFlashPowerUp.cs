/*
 * Plays the power-up screen effect on a full-screen UISprite: a slow linear fade to full, a hold,
 * three short flashes that each restart from clear, then an easeOutQuart fade out, after which the
 * sprite is hidden. SetTheSkyAblaze builds all five iTween tables before starting the first. Each
 * oncomplete names the method that starts the next tween, which iTween calls on this object.
 * FadeOutEffect broadcasts MeteoriteOKToGrantPower as the fade begins, so listeners act before the
 * screen has cleared.
 */
using UnityEngine;
using System.Collections;

public class MeteoriteScreenFlashPowerUp : MonoBehaviour {
    public GameObject screenFillObj;
    public float timeToFullFill = 2;
    public float timeToRemainFull = 1;
    public float flashDuration = 0.1f;
    public float timeToFadeOut = 1;

    private Hashtable fadeInHT;
    private Hashtable flash1HT;
    private Hashtable flash2HT;
    private Hashtable flash3HT;
    private Hashtable fadeOutHT;

    private UISprite screenFill;
    private PlayMakerFSM fsm;

	// Use this for initialization
	void Start () {
        fsm = GetComponent<PlayMakerFSM>();
        screenFill = screenFillObj.GetComponent<UISprite>();
        ResetScreenFlash();
    }
	
    private void SetTheSkyAblaze() {

        screenFillObj.SetActive(true);
    
        fadeInHT = new Hashtable();
        fadeInHT.Add("from", 0f);
        fadeInHT.Add("to", 1f);
        fadeInHT.Add("time", timeToFullFill);
        fadeInHT.Add("easetype", "linear");
        fadeInHT.Add("oncomplete", "Flash1");
        fadeInHT.Add("onupdate", "MyTweenUpdate");
        
        flash1HT = new Hashtable();
        flash1HT.Add("from", 0f);
        flash1HT.Add("to", 1f);
        flash1HT.Add("time", flashDuration);
        // Only the first flash waits timeToRemainFull. While it waits, the sprite stays at full
        // from the fade-in.
        flash1HT.Add("delay", timeToRemainFull);
        flash1HT.Add("easetype", "linear");
        flash1HT.Add("oncomplete", "Flash2");
        flash1HT.Add("onupdate", "MyTweenUpdate");
        
        flash2HT = new Hashtable();
        flash2HT.Add("from", 0f);
        flash2HT.Add("to", 1f);
        flash2HT.Add("time", flashDuration);
        // Later flashes wait one flashDuration. With the defaults the whole effect runs 2 s in, a
        // 1 s hold, three 0.1 s flashes with two 0.1 s gaps, and 1 s out, about 4.5 s.
        flash2HT.Add("delay", flashDuration);
        flash2HT.Add("easetype", "linear");
        flash2HT.Add("oncomplete", "Flash3");
        flash2HT.Add("onupdate", "MyTweenUpdate");

        flash3HT = new Hashtable();
        flash3HT.Add("from", 0f);
        flash3HT.Add("to", 1f);
        flash3HT.Add("time", flashDuration);
        flash3HT.Add("delay", flashDuration);
        flash3HT.Add("easetype", "linear");
        flash3HT.Add("oncomplete", "FadeOutEffect");
        flash3HT.Add("onupdate", "MyTweenUpdate");

        fadeOutHT = new Hashtable();
        fadeOutHT.Add("from", 1f);
        fadeOutHT.Add("to", 0f);
        fadeOutHT.Add("time", timeToFadeOut);
        fadeOutHT.Add("easetype", "easeOutQuart");
        fadeOutHT.Add("oncomplete", "ResetScreenFlash");
        fadeOutHT.Add("onupdate", "MyTweenUpdate");

        iTween.ValueTo(gameObject, fadeInHT);
    }

    private void Flash1() {
        iTween.ValueTo(gameObject, flash1HT);
    }

    private void Flash2() {
        iTween.ValueTo(gameObject, flash2HT);
    }

    private void Flash3() {
        iTween.ValueTo(gameObject, flash3HT);
    }

    private void FadeOutEffect() {
        iTween.ValueTo(gameObject, fadeOutHT);
        PlayMakerFSM.BroadcastEvent("MeteoriteOKToGrantPower");
    }

    private void MyTweenUpdate(float newValue) {
        screenFill.alpha = newValue;
    }

    private void ResetScreenFlash() {
        screenFill.alpha = 0;
        screenFillObj.SetActive(false);
    }
}
