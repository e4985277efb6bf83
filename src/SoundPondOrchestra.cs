/*
 * Starts, fades and stops a set of looping AudioSources that share a timeline. Lead-player cueing
 * starts every source together but mutes all but one, so later players fade in through CueAPlayer
 * or CueTheRestOfTheOrchestra and stay in step. Fades aim at MusicController.MasterVolume, reread
 * as each fade starts.
 */
using UnityEngine;
using System.Collections;

public class SoundPondOrchestra : MonoBehaviour 
{
	public AudioSource[] numOfPerformers;
	private float masterVolume = 1.0f;
	
	void Start()
	{
		masterVolume = MusicController.MasterVolume;
	}
	
	public void CueTheOrchestra(float fadeInTime)
	{
		foreach(AudioSource s in numOfPerformers)
		{
			StartCoroutine(FadeInStart(s, fadeInTime));
		}
	}
	
	public void CueTheOrchestra(int indexOfLeadPlayer, float fadeInTime)
	{
		// Out-of-range indices are clamped to the first or last source rather than rejected.
		if(indexOfLeadPlayer >= numOfPerformers.Length)
		{
			indexOfLeadPlayer = numOfPerformers.Length - 1;
		}
		else if(indexOfLeadPlayer < 0)
		{
			indexOfLeadPlayer = 0;
		}
		
		for(int index = 0; index < numOfPerformers.Length; index++)
		{
			if(index == indexOfLeadPlayer)
			{
				StartCoroutine(FadeInStart(numOfPerformers[index], fadeInTime));
			}
			else
			{
				numOfPerformers[index].volume = 0;
				numOfPerformers[index].loop = true;
				numOfPerformers[index].Play();
			}
		}
	}
	
	public void CueTheRestOfTheOrchestra(float fadeInTime)
	{
		foreach(AudioSource s in numOfPerformers)
		{
			// Zero volume marks a player that was started muted and not yet cued.
			if(s.volume == 0.0f)
			{
				StartCoroutine(FadeIn(s, fadeInTime));
			}
		}
	}

	public void CueAPlayer(int indexOfPlayer, float fadeInTime)
	{
		if(indexOfPlayer >= numOfPerformers.Length)
		{
			indexOfPlayer = numOfPerformers.Length - 1;
		}
		else if(indexOfPlayer < 0)
		{
			indexOfPlayer = 0;
		}
		
		StartCoroutine(FadeIn(numOfPerformers[indexOfPlayer], fadeInTime));
	}
	
	public void StopTheOrchestra(float fadeOutTime)
	{
		// Cancels running fade-ins first, so they cannot keep raising volume while the fade-outs
		// lower it.
		StopAllCoroutines();
		foreach(AudioSource s in numOfPerformers)
		{
			StartCoroutine(FadeOutStop(s, fadeOutTime));
		}
	}
	
	IEnumerator FadeInStart(AudioSource s, float seconds)
	{
		masterVolume = MusicController.MasterVolume;
		if(seconds <= 0)
		{
			s.Play();
			s.volume = masterVolume;
			s.loop = true;
			yield break;
		}
		
		s.volume = 0.0f;
		s.loop = true;
		s.Play();
		
		// A fixed rate reaches full volume in about `seconds`, e.g. master 1 over 5 s rises 0.2
		// per second; the last step can overshoot, hence the clamp.
		float rate = masterVolume / seconds;
		while(s.volume < masterVolume)
		{
			s.volume += rate * Time.deltaTime;
			yield return null;
		}
		if(s.volume > masterVolume)
		{
			s.volume = masterVolume;
		}
	}
	
	IEnumerator FadeIn(AudioSource s, float seconds)
	{
		masterVolume = MusicController.MasterVolume;
		// Fades only sources already playing, as the muted players are, and restarts their volume
		// from zero.
		if(!s.isPlaying)
		{
			yield break;			
		}
		
		if(seconds <= 0)
		{
			s.volume = masterVolume;
			s.loop = true;
			yield break;
		}
		
		s.volume = 0.0f;
		s.loop = true;
		
		float rate = masterVolume / seconds;
		while(s.volume < masterVolume)
		{
			s.volume += rate * Time.deltaTime;
			yield return null;
		}
		if(s.volume > masterVolume)
		{
			s.volume = masterVolume;
		}
	}
	
	IEnumerator FadeOutStop(AudioSource s, float seconds)
	{
		if(!s.isPlaying)
		{
			yield break;			
		}
		
		if(seconds <= 0)
		{
			s.Stop();
			yield break;
		}
		
		// The rate comes from the starting volume, so the fade lasts `seconds` from any level;
		// e.g. 0.8 over 2 s drops 0.4 per second.
		float rate = s.volume / seconds;
		while(s.volume > 0.0f)
		{
			s.volume -= rate * Time.deltaTime;
			yield return null;
		}
		if(s.volume < 0.0f)
		{
			s.volume = 0.0f;
		}
		s.Stop();
	}
}
