using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Lights)]
	[Tooltip("Handle Shu's face alignment to the ground.")]	
	public class ShuFaceShouldRotate : FsmStateAction
	{
        [RequiredField]
		[Tooltip("Game Object to play the animation on.")]
		[CheckForComponent(typeof(ShuBody))]
		public FsmOwnerDefault animationObj;

		[RequiredField]
		[Tooltip("Game Object to check player's current speed.")]
		[CheckForComponent(typeof(Shu))]
		public FsmOwnerDefault characterObj;

		public float waitTime = 3.0f;

		ShuBody body;
		Shu myShu;
		
		float timer;

		public override void OnEnter()
		{
			body = Fsm.GetOwnerDefaultTarget(animationObj).GetComponent<ShuBody>();
			myShu = Fsm.GetOwnerDefaultTarget(characterObj).GetComponent<Shu>();
		}

		public override void OnUpdate()
		{
			// No change in speed, ready to turn face but not doing it yet.
			if(myShu.rigidbody.velocity.magnitude == 0)
			{
				// Zero marks "no timer running"; the first still frame records the time the
				// character stopped.
				if(timer == 0)
					timer = Time.time;
			
				// Example: stopped at 10.0 with waitTime 3, the face hides on the first still
				// frame after 13.0, and only if ShouldRotateFace agrees.
				if(Time.time - timer > waitTime && body.ShouldRotateFace())
				{
					body.FaceHide();
					timer = 0;
					Finish();
				}
			} // Player moving, reset timer to 0.
			else
			{
				// Any movement restarts the wait, so the delay counts continuous stillness only.
				timer = 0;
			}
		}

		public override void Reset()
		{
			waitTime = 3.0f;
			timer = 0;
		}
	}
}
