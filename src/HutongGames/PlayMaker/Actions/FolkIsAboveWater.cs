/*
 * Each frame, sets a bool to whether the owner folk is farther from its nearest world's centre
 * than that world's water level. True means above the water level.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Checks if the folk is under water.")]
	public class FolkIsAboveWater : FsmStateAction
	{
		[Tooltip("The folk.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("Set true if underwater, false otherwise.")]
		public FsmBool isItAboveWater;
				
		Folk folk;
		
		public FolkIsAboveWater()
		{
		}
		
		public override void OnEnter()
		{	
			folk = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			
			if(folk == null)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			// While no nearest world is known, the frame is skipped and the bool keeps its last
			// value.
			if(folk.LastNearestWorld != null)
			{
				isItAboveWater.Value = folk.DistanceFromWorldCentre > folk.LastNearestWorld.terrainDescription.waterLevel;
			}
		}
	}
}
