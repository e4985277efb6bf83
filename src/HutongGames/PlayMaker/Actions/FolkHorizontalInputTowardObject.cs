/*
 * Steers the owner folk toward a target object each frame. It sets the horizontal control to full
 * +1 or -1, depending on which side of the folk the target lies along its last planet tangent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkHorizontalInputTowardObject : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The target folk.")]
		public FsmGameObject targetObj;
		
		[Tooltip("The multiplier value for our horizontal control.")]
		public FsmFloat multiplierValue;

		Folk myF;
		Transform targetT;
				
		public FolkHorizontalInputTowardObject()
		{
		}
		
		public override void OnEnter()
		{	
			myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			targetT = targetObj.Value.transform;
		}
		
		public override void OnUpdate()
		{	
			// A negative multiplier flips the direction. At zero offset or zero multiplier,
			// Mathf.Sign gives +1.
			float distanceBetweenObj = multiplierValue.Value * Vector3.Dot(targetT.position - myF.MyTransform.position, myF.LastPlanetTangent);
				
			myF.Control_HorizontalAxis = 1f * Mathf.Sign(distanceBetweenObj);

		}
	}
}
