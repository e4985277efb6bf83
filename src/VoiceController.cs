/*
 * Plays character voice lines from six clip groups through the object's single AudioSource. Each
 * Play method is a coroutine, so it does nothing unless run with StartCoroutine. It skips when its
 * group is empty or when a blocking sound type is still playing. Otherwise it fades out the
 * current clip, picks a random clip other than the one last chosen from that group, and plays it.
 * lastSoundType records the group of the last clip started and decides which requests may
 * interrupt it.
 */
using UnityEngine;
using System.Collections;

public class VoiceController : MonoBehaviour
{
    public AudioClip[] jumpSounds;
    public AudioClip[] chargeSounds;
    public AudioClip[] hitSounds;
    public AudioClip[] shakeSounds;
    public AudioClip[] openMouthSounds;
    public AudioClip[] noMoreFoodSounds;
		
    public float masterVolume = 1.0f;

    /// <summary>
    /// Last index picked per group, where -1 means none yet, so the first roll is never adjusted.
    /// </summary>
    private int lastJumpSound = -1;
    private int lastChargeSound = -1;
    private int lastHitSound = -1;
    private int lastShakeSound = -1;
    private int lastOpenMouthSound = -1;
    private int lastNoMoreFoodSound = -1;
    /// <summary>
    /// Tag of the last group started, compared as a plain string by each Play method to decide
    /// whether to interrupt.
    /// </summary>
    private string lastSoundType = string.Empty;

    public IEnumerator PlayJumpVoice()
    {
        if (jumpSounds.Length < 1)
        {
            // no sounds to play
            yield break;
        }

        // A jump is dropped while a jump or shake is still playing, and any other type is faded
        // out and replaced.
        if(audio.isPlaying)
        {
            if (lastSoundType == "jump" || lastSoundType == "shake")
            {
                yield break;
            }
        }

        if (audio.isPlaying)
        {
            // Waits for the fade coroutine to finish, so the new clip starts only after the old
            // one has stopped and the volume is back at masterVolume.
            yield return StartCoroutine("FadeOutStop", 0.1f);
        }
				
	int thisClip = Random.Range(0, jumpSounds.Length);
				
	// Random.Range with ints excludes the upper bound. A repeat of the previous pick moves one
	// index down, or up from 0, so with 3 clips a last pick of 2 and a roll of 2 gives 1, and a
	// last pick of 0 and a roll of 0 gives 1. A group of one clip always repeats.
	if(thisClip ==  lastJumpSound && jumpSounds.Length > 1)
	{
	    if(thisClip == 0)
	        thisClip++;
	    else
	        thisClip--;
	}
				
	lastJumpSound = thisClip;
        lastSoundType = "jump";
	audio.clip = jumpSounds[thisClip];
	audio.Play();
    }

    public IEnumerator PlayChargeVoice()
    {
        if (chargeSounds.Length < 1)
        {
            // no sounds to play
            yield break;
        }

        if(audio.isPlaying)
        {
            // Charge yields only to a playing shake, so it interrupts even another charge.
            if (lastSoundType == "shake")
            {
                yield break;
            }
        }

        if (audio.isPlaying)
        {
            yield return StartCoroutine("FadeOutStop", 0.1f);
        }
				
	int thisClip = Random.Range(0, chargeSounds.Length);
				
	if(thisClip ==  lastChargeSound && chargeSounds.Length > 1)
	{
	    if(thisClip == 0)
	        thisClip++;
	    else
	        thisClip--;
	}
				
	lastChargeSound = thisClip;
        lastSoundType = "charge";
	audio.clip = chargeSounds[thisClip];
	audio.Play();
    }

    public IEnumerator PlayHitVoice()
    {
        if (hitSounds.Length < 1)
        {
            // no sounds to play
            yield break;
        }

        if(audio.isPlaying)
        {
            // Hit, shake, open mouth and no more food each block only a playing sound of their own
            // type.
            if (lastSoundType == "hit")
            {
                yield break;
            }
        }

        if (audio.isPlaying)
        {
            yield return StartCoroutine("FadeOutStop", 0.1f);
        }
				
	int thisClip = Random.Range(0, hitSounds.Length);
				
	if(thisClip ==  lastHitSound && hitSounds.Length > 1)
	{
	    if(thisClip == 0)
	        thisClip++;
	    else
	        thisClip--;
	}
				
	lastHitSound = thisClip;
        lastSoundType = "hit";
	audio.clip = hitSounds[thisClip];
	audio.Play();
    }

    public IEnumerator PlayShakeVoice()
    {
        if (shakeSounds.Length < 1)
        {
            // no sounds to play
            yield break;
        }

        if(audio.isPlaying)
        {
            if (lastSoundType == "shake")
            {
                yield break;
            }
        }

        if (audio.isPlaying)
        {
            yield return StartCoroutine("FadeOutStop", 0.1f);
        }
				
	int thisClip = Random.Range(0, shakeSounds.Length);
				
	if(thisClip ==  lastShakeSound && shakeSounds.Length > 1)
	{
	    if(thisClip == 0)
	        thisClip++;
	    else
	        thisClip--;
	}
				
	lastShakeSound = thisClip;
        lastSoundType = "shake";
	audio.clip = shakeSounds[thisClip];
	audio.Play();
    }

    public IEnumerator PlayOpenMouthVoice()
    {
        if (openMouthSounds.Length < 1)
        {
            // no sounds to play
            yield break;
        }

        if(audio.isPlaying)
        {
            if (lastSoundType == "open mouth")
            {
                yield break;
            }
        }

        if (audio.isPlaying)
        {
            yield return StartCoroutine("FadeOutStop", 0.1f);
        }
				
	int thisClip = Random.Range(0, openMouthSounds.Length);
				
	if(thisClip ==  lastOpenMouthSound && openMouthSounds.Length > 1)
	{
	    if(thisClip == 0)
	        thisClip++;
	    else
	        thisClip--;
	}
				
	lastOpenMouthSound = thisClip;
        lastSoundType = "open mouth";
	audio.clip = openMouthSounds[thisClip];
	audio.Play();
    }

    public IEnumerator PlayNoMoreFoodVoice()
    {
        if (noMoreFoodSounds.Length < 1)
        {
            // no sounds to play
            yield break;
        }

        if(audio.isPlaying)
        {
            if (lastSoundType == "no more food")
            {
                yield break;
            }
        }

        if (audio.isPlaying)
        {
            yield return StartCoroutine("FadeOutStop", 0.1f);
        }
				
	int thisClip = Random.Range(0, noMoreFoodSounds.Length);
				
	if(thisClip ==  lastNoMoreFoodSound && noMoreFoodSounds.Length > 1)
	{
	    if(thisClip == 0)
	        thisClip++;
	    else
	        thisClip--;
	}
				
	lastNoMoreFoodSound = thisClip;
        lastSoundType = "no more food";
	audio.clip = noMoreFoodSounds[thisClip];
	audio.Play();
    }

    private IEnumerator FadeOutStop(float seconds)
    {
        // Volume drops by 1/seconds each second, so 0.1 gives 10 per second, and from volume 1 at
        // 60 frames per second it reaches zero in about 6 frames.
        float rate = 1.0f / seconds;

        while (audio.volume > 0)
        {
            // The last step can take the volume below zero, and the loop ends at the first value
            // not above zero.
            audio.volume -= rate * Time.deltaTime;

            yield return null;
        }

        audio.Stop();
        // The volume is restored to masterVolume rather than to its starting value, so the next
        // clip plays at masterVolume.
        audio.volume = masterVolume;

        yield return null;
    }
}
