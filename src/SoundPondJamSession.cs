/*
 * Runs a rhythm game at the pond. While the game is active and the player is at the pond, taps on
 * screen quadrants or four sing buttons make the singer sing a note and broadcast matching
 * PlayMaker events. Playing in loopsUntilNextInstrument loops of the lead track unlocks the next
 * orchestra performer, which fades in on the next note. StartGame and EndGame start and stop the
 * orchestra and a distance-polling coroutine. The stage methods switch the voice, eat button and
 * touch mode between pond and normal play.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class SoundPondJamSession : MonoBehaviour 
{
	public SoundPondOrchestra orchestra;
	
	public SoundPondSinger singer;
	
	public SoundPondAura aura;
	
	public int loopsUntilNextInstrument = 4;
	
	private int numOfLoopsPlayedIn;
	private float loopLength;
	private float loopTimer;
	
	private bool didPlayThisLoop;
	private bool loopRequirmentMet;
	
	private bool isSingerPresent;
	private bool isGameActive;
	
	private int nextPerformerIndex = 1;
	
	void  Start ()
	{
		// Loop length comes from performer 0, the lead that StartGame cues, so numOfPerformers
		// needs at least one source with a clip.
		loopLength = orchestra.numOfPerformers[0].clip.length;
	}
	
	void  OnTriggerEnter ( Collider other  )
	{
		if(other.tag == "Player" && isGameActive)
		{
			SetStageForSinger();
		}
	}
	
	void  OnTriggerExit ( Collider other  )
	{
		if(other.tag == "Player" && isGameActive)
		{
			TakeDownStageForSinger();
		}
	}
	
	void  Update ()
	{
		if(isGameActive)
		{
			// Notes are taken only while the singer is at the pond and the lead track is playing.
			if(isSingerPresent && orchestra.numOfPerformers[0].isPlaying)
			{
				HandleMouseAndTouchInput();
				HandleKeyboardAndControllerInput();
			}
			
			// Every loopLength seconds a loop ends, and it counts only if a note was played in it;
			// with 4 the player must play in four loops, not necessarily back to back.
			if(Time.time - loopTimer > loopLength)
			{
				loopTimer = Time.time;
				
				if(didPlayThisLoop)
				{
					numOfLoopsPlayedIn++;
					didPlayThisLoop = false;
				}
				
				if(numOfLoopsPlayedIn == loopsUntilNextInstrument)
				{
					loopRequirmentMet = true;
				}
			}
			
			// didPlayThisLoop was cleared at the loop boundary, so the new performer comes in on
			// the first note after the requirement is met, and the count starts over.
			if(loopRequirmentMet && didPlayThisLoop)
			{
				Evolve();
				loopRequirmentMet = false;
				numOfLoopsPlayedIn = 0;
			}
		}
	}
	
	void HandleMouseAndTouchInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Screen halves use integer division: bottom left sings 0, top left 1, bottom right 2,
			// top right 3. The exact middle row goes to 1 on the left and 2 on the right.
			if(Input.mousePosition.x < (Screen.width / 2))
			{
				if(Input.mousePosition.y < (Screen.height / 2))
				{
					singer.Sing(0);
					didPlayThisLoop = true;
					PlayMakerFSM.BroadcastEvent("Sound Pond Note 1");
				}
				else
				{
					singer.Sing(1);
					didPlayThisLoop = true;
					PlayMakerFSM.BroadcastEvent("Sound Pond Note 2");
				}
			}
			else
			{
				if(Input.mousePosition.y > (Screen.height / 2))
				{
					singer.Sing(3);
					didPlayThisLoop = true;
					PlayMakerFSM.BroadcastEvent("Sound Pond Note 4");
				}
				else
				{
					singer.Sing(2);
					didPlayThisLoop = true;
					PlayMakerFSM.BroadcastEvent("Sound Pond Note 3");
				}
			}
			
		}
	}
	
	void HandleKeyboardAndControllerInput()
	{
		// Each button is checked separately, so several pressed in one frame all sing.
		if(Input.GetButtonDown("Sing Lowest"))
		{
			singer.Sing(0);
			didPlayThisLoop = true;
			PlayMakerFSM.BroadcastEvent("Sound Pond Note 1 PC");
		}
		if(Input.GetButtonDown("Sing Low"))
		{
			singer.Sing(1);
			didPlayThisLoop = true;
			PlayMakerFSM.BroadcastEvent("Sound Pond Note 2 PC");
		}
		if(Input.GetButtonDown("Sing Highest"))
		{
			singer.Sing(3);
			didPlayThisLoop = true;
			PlayMakerFSM.BroadcastEvent("Sound Pond Note 4 PC");
		}
		if(Input.GetButtonDown("Sing High"))
		{
			singer.Sing(2);
			didPlayThisLoop = true;
			PlayMakerFSM.BroadcastEvent("Sound Pond Note 3 PC");
		}
	}
	
	IEnumerator  CheckIfPlayerIsClose ()
	{
		Transform auraTransform = aura.gameObject.transform;
		Transform shuTransform = Folk.MasterDriver[0].transform;
		// Polls once a second for the player within 53 units of the aura, until the singer is
		// present or the game stops.
		do
		{
			if(Vector3.Distance(auraTransform.position, shuTransform.position) < 53.0f)
			{
				SetStageForSinger();
			}
			yield return new WaitForSeconds(1.0f);
		}
		while(!isSingerPresent && isGameActive);
		
		yield return null;
	}
	
	public bool CheckIfPlayerIsAroundPond()
	{
		Transform auraTransform = aura.gameObject.transform;
		Transform shuTransform = Folk.MasterDriver[0].transform;
		// Uses a wider radius, 65.1, than the coroutine's 53; MusicTODSelector calls this to
		// choose the evening song.
		if(Vector3.Distance(auraTransform.position, shuTransform.position) < 65.1f)
		{
			return true;
		}
		return false;
	}
	
	void SetStageForSinger()
	{
		isSingerPresent = true;
		
		aura.ShowAura();
		
		// Restarts the loop clock so the first loop counts from the player's arrival.
		loopTimer = Time.time;
		
		PlayMakerFSM.BroadcastEvent("Disable Shu Voice");
		PlayMakerFSM.BroadcastEvent("Disable Eat Button");
		
		GameState.uiTouchMode = GameState.UITouchMode.SoundPond;
	}
	
	void TakeDownStageForSinger()
	{
		isSingerPresent = false;
		
		aura.HideAura();
		
		PlayMakerFSM.BroadcastEvent("Enable Shu Voice");
		PlayMakerFSM.BroadcastEvent("Enable Eat Button");
		
		GameState.uiTouchMode = GameState.UITouchMode.TouchCharge;
	}
	
	void Evolve()
	{		
		// Index 0 is the lead, so unlocking starts at 1; once every performer is cued, further
		// calls do nothing.
		if(nextPerformerIndex >= orchestra.numOfPerformers.Length)
		{
			return;
		}
		orchestra.CueAPlayer(nextPerformerIndex, 1.0f);
		nextPerformerIndex++;
	}	
	
	public void StartGame()
	{
		// Reset stops the orchestra at once before the lead is cued, so sources from a previous
		// game do not overlap.
		Reset();
		
		orchestra.CueTheOrchestra(0, 5.0f);
		
		isGameActive = true;
		
		// Stops this component's earlier polling coroutine so only one runs.
		StopAllCoroutines();
		StartCoroutine("CheckIfPlayerIsClose");
	}
	
	public void StartGame(float fadeInTime)
	{
		Reset();
		
		orchestra.CueTheOrchestra(0, fadeInTime);
		
		isGameActive = true;
		
		StopAllCoroutines();
		StartCoroutine("CheckIfPlayerIsClose");
	}
	
	public void EndGame()
	{
		orchestra.StopTheOrchestra(5.0f);
		isGameActive = false;
		TakeDownStageForSinger();
	}
	
	public void EndGame(float fadeOutTime)
	{
		orchestra.StopTheOrchestra(fadeOutTime);
		isGameActive = false;
		TakeDownStageForSinger();
	}
	
	void Reset()
	{
		orchestra.StopTheOrchestra(0.0f);
		numOfLoopsPlayedIn = 0;
		nextPerformerIndex = 1;
		loopRequirmentMet = false;
	}
}
