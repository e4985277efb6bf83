/*
 * Spawns a prefab beside the owner object on the nearest planet, once on entry. The owner's offset
 * from the planet centre is turned by an angle, placed on the sampled surface and raised by a
 * height.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Spawn an object at a position relative to the given Folk.")]
	public class FolkSpawnObjectRelative : FsmStateAction
	{
		[Tooltip("The given object to search from, presumbed to be a folk.")]
		public FsmOwnerDefault sourceObject;
		
		[Tooltip("The prefab to spawn.")]
		public FsmGameObject prefabToSpawn;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The object that was instantiated.")]
		public FsmGameObject instance;
		
		[Tooltip("The angle around the planet from the given folk.")]
		public FsmFloat angleAroundThePlanet;
		
		[Tooltip("Displacement above planet.")]
		public FsmFloat displacementAbovePlanet;
		
		public FolkSpawnObjectRelative()
		{
		}
		
		public override void OnEnter()
		{
			Transform box = Fsm.GetOwnerDefaultTarget(sourceObject).transform;
			PlanetInstance currentPI = PlanetInstance.FindNearestPlanetInstance(box.position);
			
			// find current position in planet space
            // then rotate by the given angle
            // then sample to find a good height
			Vector3 tmpPosition = box.position - currentPI.MyTransform.position;
			// Turning about world Z keeps the offset in the XY plane, at its original distance
			// from the planet centre.
			tmpPosition = Quaternion.AngleAxis(angleAroundThePlanet.Value, Vector3.forward) * tmpPosition;

			// get angle around planet
			float angleAroundPlanet = Vector3.Angle(Vector3.up, tmpPosition) * -Mathf.Sign(tmpPosition.x);

            // sample planet
            tmpPosition = currentPI.SampleSurfacePointLocal(tmpPosition);

            // then add a bit of height
            tmpPosition += tmpPosition.normalized * displacementAbovePlanet.Value;
			
			// The Z angle is the angle between world up and the offset, signed opposite to x. An
			// offset of (1, 0) gives -90, which turns the object's up to +x, away from the centre.
			GameObject newCoin = Object.Instantiate(prefabToSpawn.Value, currentPI.MyTransform.position + tmpPosition, Quaternion.Euler(0f, 0f, angleAroundPlanet)) as GameObject;
			instance.Value = newCoin;		
			
			Finish();
		}
	}
}
