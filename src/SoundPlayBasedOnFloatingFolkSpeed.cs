/*
 * Plays a song on start, then each frame sets its pitch by linear interpolation between
 * pitchAtZeroVelocity and pitchAtMaxVelocity, using the speed of the FloatingFolk on the same
 * object.
 */
using UnityEngine;

public class SoundPlayBasedOnFloatingFolkSpeed : MonoBehaviour 
{
	public AudioSource song;
	public bool doLoop = true;
	
	public float pitchAtZeroVelocity;
	public float pitchAtMaxVelocity;
	
	public float maxVelocity;
	
	private bool doTransitionUp;
	
	private FloatingFolk folk;
	
	void  Start ()
	{
		if(song == null)
		{
			Debug.Log("You need to assign an Audio Source for the song");
			return;
		}
		song.loop = doLoop;
		song.Play();
		
		folk = GetComponent<FloatingFolk>();
		if(folk == null)
		{
			Debug.Log("You need to assign a FloatingFolk component.");
			return;
		}
		
		if(pitchAtZeroVelocity < pitchAtMaxVelocity)
		{
			doTransitionUp = true;	
		}
		else
		{
			doTransitionUp = false;
		}
	}
	
	void  Update ()
	{
		if(song == null || folk == null)
		{
			return;	
		}
		
		if(doTransitionUp)
		{
			// Speed as a fraction of maxVelocity, capped at 1; e.g. pitches 1.0 and 1.5 with
			// maxVelocity 10 and speed 5 give 0.5 and pitch 1.25.
			float percentChange = folk.GetApproximateSpeed() / maxVelocity;
			if(percentChange > 1.0f)
			{
				percentChange = 1.0f;
			}
		
			song.pitch = ((pitchAtMaxVelocity - pitchAtZeroVelocity) * percentChange) + pitchAtZeroVelocity;
		}
		else
		{
			float percentChange = folk.GetApproximateSpeed() / maxVelocity;
			if(percentChange > 1.0f)
			{
				percentChange = 1.0f;
			}
		
			// The same interpolation written for a falling pitch; e.g. 1.5 down to 1.0 at fraction
			// 0.5 gives 1.25.
			song.pitch = pitchAtZeroVelocity - ((pitchAtZeroVelocity - pitchAtMaxVelocity) * percentChange);
		}
	}
}
