/*
 * Triggers the assigned MeteoritePlanter's DoPlantingNow once on entering the state and finishes
 * immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Change the Low Pass Filter on a playing Audio Source.")]
    public class MeteoriteLandNow : FsmStateAction {
        
        public MeteoritePlanter planter;

		public override void OnEnter() {
            planter.DoPlantingNow();
			Finish();
		}
	}
}
