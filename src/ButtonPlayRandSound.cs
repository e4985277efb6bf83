/*
 * On click, plays one randomly picked clip at the set pitch through the object's AudioSource,
 * adding a non-looping one in Start if none exists.
 */
using UnityEngine;

public class ButtonPlayRandSound : MonoBehaviour {

	public AudioClip[] clips;
	
	
	AudioSource source;
	
	public float pitch = 1.0f;
	
	// Use this for initialization
	void Start () {
	
		source = audio;
		
		if(source==null) {
			
			source = gameObject.AddComponent<AudioSource>();
			
		}
		
		source.playOnAwake = false;
		source.loop = false;
		
		
		
	}
	
	void OnClick () {
	
		source.pitch = pitch;
		// Integer Random.Range excludes the upper bound, so i runs from 0 to clips.Length-1, and
		// clips needs at least one entry.
		int i = Random.Range(0,clips.Length);
		
		source.clip = clips[i];
		
		source.Play();
		
	}
	
	
}
