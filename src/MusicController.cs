/*
 * Drives background music by turning the static targetSong, set elsewhere, into events for a
 * PlayMaker state machine on the same object, and caps every child AudioSource at a shared master
 * volume. Once the current song has played minPlayTime of rate-scaled time, Update sends either a
 * quick-start event or a generic "Transition Music" event once per target change. TransitionMusic
 * then sends the matching start event and restarts that clock. lastEvent remembers the start event
 * already chosen, so the same request is not sent every frame.
 */
using UnityEngine;

public class MusicController : MonoBehaviour 
{
	public enum TargetSong
	{
		None,
		DayMusic,
		SoundPond,
		NightMusic,
		MenuMusic,
		DayMusicAlt
	}
	
	public static MusicController.TargetSong targetSong;
	/// <summary>
	/// Shared with other scripts such as SoundPondOrchestra, which reads it when fading; Start
	/// copies it from the inspector field.
	/// </summary>
	public static float MasterVolume = 1.0f;
	
	public float masterVolume = 1.0f;
	public float minPlayTime = 60.0f;
	
	private PlayMakerFSM fsm;
	private AudioSource[] audioSources;
	private float timer;
	
	private bool doQuickStart = false;
	
	private string lastEvent = string.Empty;
	
	void Start () 
	{
		MusicController.MasterVolume = masterVolume;
		// Passing true also collects sources on inactive children; the list is gathered once, so
		// sources added later are not capped.
		audioSources = GetComponentsInChildren<AudioSource>(true);
		ApplyMasterVolume();
		
     	fsm = GetComponent<PlayMakerFSM>();
		
		// Starting full lets the first requested song begin without waiting minPlayTime.
		timer = minPlayTime;
		
	}
	
	void Update () 
	{
		if(targetSong == MusicController.TargetSong.DayMusic && timer >= minPlayTime && lastEvent != "Start Planet Music")
		{
			if(doQuickStart)
			{
				fsm.SendEvent("Quick Start Planet Music");
				doQuickStart = false;
				timer = 0.0f;
			}
			else
			{
				fsm.SendEvent("Transition Music");
			}
			// Recording the event here, before the transition finishes, stops this branch from
			// firing again next frame.
			lastEvent = "Start Planet Music";
			
		}
		else if(targetSong == MusicController.TargetSong.DayMusicAlt && timer >= minPlayTime && lastEvent != "Start Planet Alt Music")
		{
			if(doQuickStart)
			{
				fsm.SendEvent("Quick Start Planet Alt Music");
				doQuickStart = false;
				timer = 0.0f;
			}
			else
			{
				fsm.SendEvent("Transition Music");
			}
			lastEvent = "Start Planet Alt Music";
			
		}
		else if(targetSong == MusicController.TargetSong.SoundPond && timer >= minPlayTime && lastEvent != "Start Sound Pond")
		{			
			if(doQuickStart)
			{
				fsm.SendEvent("Quick Start Sound Pond");
				doQuickStart = false;
				timer = 0.0f;
			}
			else
			{
				fsm.SendEvent("Transition Music");
			}
			lastEvent = "Start Sound Pond";
		}
		else if(targetSong == MusicController.TargetSong.NightMusic && timer >= minPlayTime && lastEvent != "Start Planet Night Music")
		{			
			if(doQuickStart)
			{
				fsm.SendEvent("Quick Start Planet Night Music");
				doQuickStart = false;
				timer = 0.0f;
			}
			else
			{
				fsm.SendEvent("Transition Music");
			}
			lastEvent = "Start Planet Night Music";
		}
		
		// Scaled by TimeController.GetRate(), so minPlayTime stretches or shrinks with that rate.
		timer += Time.deltaTime * TimeController.GetRate();
	}
	
	void  LateUpdate ()
	{
		// LateUpdate runs after every Update in the frame, so any volume raised this frame is
		// capped in the same frame.
		ApplyMasterVolume();
	}
	
	void ApplyMasterVolume()
	{
		// Only lowers volumes above the master level and never raises quieter ones.
		for(int index = 0; index < audioSources.Length; index++)
		{
			if(audioSources[index].volume > MusicController.MasterVolume)
			{
				audioSources[index].volume = MusicController.MasterVolume;
			}
		}
	}
	
	void TransitionMusic()
	{
		if(targetSong == MusicController.TargetSong.DayMusic)
		{
			fsm.SendEvent("Start Planet Music");
		}
		else if(targetSong == MusicController.TargetSong.DayMusicAlt)
		{
			fsm.SendEvent("Start Planet Alt Music");
		}
		else if(targetSong == MusicController.TargetSong.SoundPond)
		{
			fsm.SendEvent("Start Sound Pond");
		}
		else if(targetSong == MusicController.TargetSong.NightMusic)
		{
			fsm.SendEvent("Start Planet Night Music");
		}
		
		// With no target, no start event is sent and the timer keeps running.
		if(targetSong == MusicController.TargetSong.None)
		{
			return;	
		}
		
		timer = 0.0f;
	}
	
	void SetLastEvent(string eventName)
	{
		lastEvent = eventName;	
	}
}
