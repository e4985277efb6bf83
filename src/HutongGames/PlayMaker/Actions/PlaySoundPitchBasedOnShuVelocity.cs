/*
 * Plays a song and each frame sets its pitch between a resting pitch and a max-velocity pitch. The
 * blend uses the Player-tagged object's Shu rigidbody speed as a fraction of max velocity, capped
 * at 1. The player is searched for by tag each frame until found, and the action never finishes on
 * its own.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Change the pitch of a song over time.")]
	public class PlaySoundPitchBasedOnShuVelocity : FsmStateAction
	{
		[Tooltip("The song.")]
		public AudioSource song;
		
		[Tooltip("Whether to loop the main song or not.")]
		public bool doLoop = true;
		
		[Tooltip("The pitch when not moving.")]
		public float pitchAtZeroVelocity;
		
		[Tooltip("The pitch when at max velocity.")]
		public float pitchAtMaxVelocity;
		
		[Tooltip("No speed values above this one are considered.")]
		public float maxVelocity;

		bool doTransitionUp;
		
		Shu myShu;
		
		public PlaySoundPitchBasedOnShuVelocity()
		{
		}
		
		public override void OnEnter()
		{
			if(song == null)
			{
				Debug.Log("You need to assign an Audio Source for the song");
				return;
			}
			
			song.loop = doLoop;
			song.Play();
			
			if(pitchAtZeroVelocity < pitchAtMaxVelocity)
			{
				doTransitionUp = true;
			}
			else
			{
				doTransitionUp = false;
			}
		}
		
		public override void OnUpdate()
		{
			if(song == null)
			{
				return;
			}
			
			if(myShu == null)
			{
				FindPlayer();
				return;
			}
			
			if(doTransitionUp)
			{
				float speed = myShu.rigidbody.velocity.magnitude / maxVelocity;
				if(speed > 1)
				{
					speed = 1;
				}
				
				// With pitches 1 and 2, max velocity 10 and a speed of 5, the fraction is 0.5 and
				// the pitch is 1.5. Both branches compute the same value, arranged for a rising or
				// a falling pitch.
				song.pitch = ((pitchAtMaxVelocity - pitchAtZeroVelocity) * speed ) + pitchAtZeroVelocity;
			}
			else
			{
				float speed = myShu.rigidbody.velocity.magnitude / maxVelocity;
				if(speed > 1)
				{
					speed = 1;
				}
				
				song.pitch = pitchAtZeroVelocity - ((pitchAtZeroVelocity - pitchAtMaxVelocity) * speed );
			}
		}
		
		void FindPlayer()
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			
			if(player != null)
			{
				myShu = player.GetComponent<Shu>();
			}
		}
	}
}
