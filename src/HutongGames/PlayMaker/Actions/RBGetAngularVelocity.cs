/*
 * Reads the owner object's rigidbody angular velocity into an FSM vector on entry and again every
 * frame while the state is active. The rigidbody is looked up once and cached.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class RBGetAngularVelocity : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myRBObject;
		
		[UIHint (UIHint.Variable)]
		[Tooltip("The RB rotation rate.")]
		public FsmVector3 rotationRate;
		
		Rigidbody rb;
				
		public RBGetAngularVelocity()
		{
		}
		
		public override void OnEnter()
		{	
			rb = Fsm.GetOwnerDefaultTarget(myRBObject).GetComponent<Rigidbody>();
			
			if(rb != null)
			{
				// Reading on entry fills the vector before the first update.
				rotationRate.Value = rb.angularVelocity;
			}
			else
			{
				Debug.LogWarning("No rigidbody present.");
			}
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			rotationRate.Value = rb.angularVelocity;
		}
	}
}
