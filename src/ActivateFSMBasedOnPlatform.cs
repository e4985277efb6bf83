using UnityEngine;

/// <summary>
/// Enables exactly one of the two FSMs at start, so only one tutorial flow runs.
/// </summary>
public class ActivateFSMBasedOnPlatform : MonoBehaviour 
{
		public PlayMakerFSM fsmMobile;
		public PlayMakerFSM fsmPC;



		// Use this for initialization
		void Start () 
		{
				// If the platform is mobile
				if ( ApplicationOptions.Platform == PlatformType.Mobile) 
				{
						// Enable mobile fsm and disable PC fsm
						fsmMobile.enabled = true;
						fsmPC.enabled = false;
				} 
				// Else if the platform is PC
				else if ( ApplicationOptions.Platform == PlatformType.PC)
				{
						// Enable PC fsm, disable mobile
						fsmPC.enabled = true;
						fsmMobile.enabled = false;
				}
				else
				{
						// Any other platform. Enable PC fsm, disable mobile
						fsmPC.enabled = true;
						// Any platform other than Mobile or PC falls back to the PC FSM.
						fsmMobile.enabled = false;
				}
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}
}
