/*
 * A PlayMaker action that moves an AudioSource's pitch linearly from its pitch at state entry to
 * targetPitch over transitionTime seconds. It then snaps the pitch to the target and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	/// <summary>
	/// Changes pitch over time.
	/// </summary>
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Change the pitch of a song over time.")]
	public class SongChangePitch : FsmStateAction
	{
		[Tooltip("The song.")]
		public AudioSource song;

		[Tooltip("The pitch to end at.")]
		public float targetPitch;
		
		[Tooltip("The transition duration in seconds.")]
		public float transitionTime;

		float startPitch;
		bool doTransitionUp;
		
		public override void OnEnter()
		{
			if(song == null)
			{
				Debug.Log("You need to assign an Audio Source for the song");
				return;
			}

			startPitch = song.pitch;

			// Equal pitches take the downward branch, which snaps and finishes on the first
			// update.
			if(startPitch < targetPitch)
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

			// If we need to raise the pitch
			if(doTransitionUp)
			{
				if(song.pitch < targetPitch)
				{
					// The rate is fixed from the start pitch. For example, 1 to 2 over 4 seconds
					// gives 0.25 per second. The check runs before the step, so the last step can
					// overshoot; the next frame snaps back to the target.
					song.pitch += (targetPitch - startPitch) / transitionTime * Time.deltaTime;
				}
				else
				{
					song.pitch = targetPitch;
					Finish();
				}
			} // We need to lower the pitch
			else
			{
				if(song.pitch > targetPitch)
				{
					song.pitch -= (startPitch - targetPitch) / transitionTime * Time.deltaTime;
				}
				else
				{
					song.pitch = targetPitch;
					Finish();
				}
			}
		}
	}
}
