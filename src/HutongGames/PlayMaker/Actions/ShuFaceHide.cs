/*
 * Calls FaceHide on the owner object's ShuBody once on state entry and finishes immediately. The
 * body is fetched again on every entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Handle Shu's face alignment to the ground.")]
	public class ShuFaceHide : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Game Object to play the animation on.")]
		[CheckForComponentAttribute(typeof(ShuBody))]
		public FsmOwnerDefault animationObj;

		ShuBody body;
		
		public override void OnEnter()
		{
			body = Fsm.GetOwnerDefaultTarget(animationObj).GetComponent<ShuBody>();
			body.FaceHide();
			Finish();
		}
	}
}
