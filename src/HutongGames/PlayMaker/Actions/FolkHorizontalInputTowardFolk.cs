using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Steers the folk sideways toward the target, with stick strength scaled by tangential
	/// distance.
	/// </summary>
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkHorizontalInputTowardFolk : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The target folk.")]
		public FsmGameObject targetFolk;
		
		public FsmFloat stickValueMin;
		
		public FsmFloat stickValueMax;
		
		public FsmFloat distanceMin;
		
		public FsmFloat distanceMax;
		
		Folk myF;
		Folk targetF;
		
		public FsmFloat targetStickAddition;
				
		public FolkHorizontalInputTowardFolk()
		{
		}
		
		public override void OnEnter()
		{	
			// With no target the action ends at once and the update never drives the stick.
			if(targetFolk.Value == null)
			{
				Finish();
				return;
			}

			myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			targetF = targetFolk.Value.GetComponent<Folk>();
		}
		
		public override void OnUpdate()
		{	
			// Each reference is rechecked every frame, so a destroyed folk just stops the steering
			// without an error.
			if(targetF != null && myF != null && myF.MyTransform != null && targetF.MyTransform != null)
			{
				// how many kms are the two folk from each other?
				float distanceBetweenFolk = Vector3.Dot(targetF.MyTransform.position - myF.MyTransform.position, myF.LastPlanetTangent);
				
				// where does that value map onto our stick value?
				float newStickValue = Mathf.Lerp(stickValueMin.Value, stickValueMax.Value, Mathf.InverseLerp(distanceMin.Value, distanceMax.Value, Mathf.Abs(distanceBetweenFolk)));
				
				// sign it
				newStickValue *= Mathf.Sign(distanceBetweenFolk);
				
				// add in other folk's stick value as necessary
				newStickValue += targetStickAddition.Value * targetF.Control_HorizontalAxis;
				
				// clamp it to normal values
				newStickValue = Mathf.Clamp(newStickValue, -1f, +1f);
				
				// Final value stays within -1..1 even when the target's own stick is added on top.
				myF.Control_HorizontalAxis = newStickValue;
			}
		}
	}
}
