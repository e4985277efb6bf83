/*
 * Sets MusicController.targetSong from TimeController's hour. From morningStartHour it picks one
 * of two day tracks by even or odd day. From eveningStartHour it picks the pond song or night
 * music, depending on whether the player is near the pond.
 */
using UnityEngine;

public class MusicTODSelector : MonoBehaviour 
{
	public SoundPondJamSession sp;
	
	public int morningStartHour = 5;
	public int eveningStartHour = 17;
	
	private int currentHour;
	
	private int currentDay;
	
	/// <summary>
	/// The flags make each period's choice fire once on entry; hours before morningStartHour match
	/// neither branch, so the night choice stays until morning.
	/// </summary>
	private bool checkForDayMusic = true;
	private bool checkForNightMusic = true;
	
	void  Update ()
	{
		currentHour = TimeController.GetTime().Hour;
		currentDay = TimeController.GetTime().Day;
		
		if(currentHour >= morningStartHour && currentHour < eveningStartHour && checkForDayMusic)
		{
			if(currentDay % 2 == 0)
			{
				MusicController.targetSong = MusicController.TargetSong.DayMusicAlt;				
			}
			else
			{
				MusicController.targetSong = MusicController.TargetSong.DayMusic;
			}
			checkForDayMusic = false;
			checkForNightMusic = true;
		}
		else if(currentHour >= eveningStartHour && checkForNightMusic)
		{
			if(sp.CheckIfPlayerIsAroundPond())
			{
				MusicController.targetSong = MusicController.TargetSong.SoundPond;
			}
			else
			{
				MusicController.targetSong = MusicController.TargetSong.NightMusic;
			}
			checkForDayMusic = true;
			checkForNightMusic = false;
		}
	}
}
