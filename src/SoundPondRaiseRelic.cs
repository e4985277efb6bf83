/*
 * Moves the relic between its starting local position, captured in Start, and targetLocation for a
 * PlayMaker FSM on this object. Each move first stops tweens running on this object. It then
 * tweens a Vector3 with iTween.ValueTo from the relic's current local position, so reversing
 * mid-move continues from where the relic is. MyTweenUpdate writes each value to the relic, and
 * FinishedTweenSendEvent sends "Finished Tween" to the FSM when a tween ends.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlayMakerFSM))]
public class SoundPondRaiseRelic : MonoBehaviour 
{
	public GameObject relic; 
	public Vector3 targetLocation;
	private Vector3 startLocation; 
	public AudioSource shakeSE; 
	
	private Hashtable raiseRelicHT; 
	private Hashtable lowerRelicHT; 
	private Hashtable shakeRelicHT; 
	private Hashtable bobRelicHT; 
	
	public float raiseTime = 5f;
	public float lowerTime = 5f; 
	public float shakeTime = 1f; 
	public float shakeAmount = 0.5f; 
	
	private PlayMakerFSM fsm; 
	
	void Start () 
	{
		startLocation = relic.transform.localPosition; 
		
		fsm = GetComponent<PlayMakerFSM>(); 
	}
	
	public void RaiseSoundPondRelic()
	{
		iTween.Stop(gameObject); 
		
		raiseRelicHT = new Hashtable(); 
		
		raiseRelicHT.Add("from", relic.transform.localPosition);
		raiseRelicHT.Add("to", targetLocation); 
		raiseRelicHT.Add("time", raiseTime);
		raiseRelicHT.Add("easetype", "easeInOutQuad");
		raiseRelicHT.Add("oncomplete", "FinishedTweenSendEvent");
		raiseRelicHT.Add("onupdate", "MyTweenUpdate");
		
		iTween.ValueTo(gameObject, raiseRelicHT); 
	}
	
	public void LowerSoundPondRelic()
	{
		iTween.Stop(gameObject); 
		
		lowerRelicHT = new Hashtable(); 
		
		lowerRelicHT.Add("from", relic.transform.localPosition); 
		lowerRelicHT.Add("to", startLocation); 
		lowerRelicHT.Add("time", lowerTime); 
		lowerRelicHT.Add("easetype", "easeInOutQuad"); 
		lowerRelicHT.Add("oncomplete", "FinishedTweenSendEvent");
		lowerRelicHT.Add("onupdate", "MyTweenUpdate");
		
		iTween.ValueTo(gameObject, lowerRelicHT); 
	}
	
	private void ShakeSoundPondRelic()
	{
		iTween.Stop(gameObject); 
		
		shakeRelicHT = new Hashtable(); 
		
		shakeRelicHT.Add("amount", Vector3.one * shakeAmount); 
		shakeRelicHT.Add("isLocal", true); 
		shakeRelicHT.Add("time", shakeTime); 
		shakeRelicHT.Add("oncomplete", "FinishedTweenSendEvent"); 
		// The shake runs on the relic, so this target sends its completion callback back to this
		// object and its FSM.
		shakeRelicHT.Add("oncompletetarget", gameObject); 
		
		iTween.ShakePosition(relic, shakeRelicHT); 
		
		shakeSE.Play(); 
	}
	
	void MyTweenUpdate(Vector3 value)
	{
		relic.transform.localPosition = value; 
	}
	
	void FinishedTweenSendEvent()
	{
		fsm.SendEvent("Finished Tween");
	}
}
