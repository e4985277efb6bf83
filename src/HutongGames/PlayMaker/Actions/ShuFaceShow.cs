/*
 * A one-shot PlayMaker action: on entering the state it finds the ShuBody on the target object,
 * calls FaceAppear and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Lights)]
	[Tooltip("Handle Shu's face alignment to the ground.")]	
	public class ShuFaceShow : FsmStateAction
	{
        [RequiredField]
		[CheckForComponent(typeof(ShuBody))]
		[Tooltip("Game Object to play the animation on.")]
		public FsmOwnerDefault animationObj;

		ShuBody body;

		public override void OnEnter()
		{
			body = Fsm.GetOwnerDefaultTarget(animationObj).GetComponent<ShuBody>();
			body.FaceAppear();

			Finish();
		}
	}
}
