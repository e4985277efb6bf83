/*
 * A one-shot PlayMaker action that gets the tk2dSpriteAnimator on the owner-default target, plays
 * the named animation, and finishes the state action in the same frame it was entered.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Plays an animation on a Sprite.
	/// </summary>
	[ActionCategory(ActionCategory.Animation)]
	[Tooltip("Play an animation on a 2D Toolkit Sprite.")]
	public class TK2DPlaySpriteAnimation : FsmStateAction
	{
		[Tooltip("The sprite animator.")]
		[ObjectType(typeof(tk2dSpriteAnimator))]
		public FsmOwnerDefault sprite;

		[Tooltip("The name of the animation.")]
		public FsmString animationName;
		
		public override void OnEnter()
		{
			var tk2dSpriteAnim = Fsm.GetOwnerDefaultTarget(sprite).GetComponent<tk2dSpriteAnimator>();
            tk2dSpriteAnim.Play(animationName.Value);
			// It finishes right after starting playback, without waiting for the animation to end.
			Finish();
		}
	}
}
