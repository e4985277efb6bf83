/*
 * A one-shot PlayMaker action: on entering the state it finds the ShuBody on the target object,
 * calls DoRotateFace and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Lights)]
	[Tooltip("Handle Shu's face alignment to the ground.")]	
	public class ShuFaceRotate : FsmStateAction
	{
        [RequiredField]
		[Tooltip("Game Object to play the animation on.")]
		[CheckForComponent(typeof(ShuBody))]
		public FsmOwnerDefault animationObj;

		ShuBody body;

		public override void OnEnter()
		{
			body = Fsm.GetOwnerDefaultTarget(animationObj).GetComponent<ShuBody>();
			body.DoRotateFace();

			Finish();
		}
	}
}
