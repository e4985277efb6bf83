/*
 * Shu is a player ball whose per-frame and physics updates branch on its mode: roll-bounce
 * (charging, jumping, eating, killing plants, shaking), air-ship flight, green thumb and free.
 * Charge time drives a size factor, and AdjustProperties derives scale, mass, drag, friction,
 * bounciness and gravity from that factor. Blossoms sit in a stack of up to twelve slots:
 * CollectBlossom pushes them when a plant is eaten, and shaking or EatBlossom pops them. Nitro
 * drains while it keeps advancing the world cell under the ball. Init must run before any update,
 * because it loads Properties and the gravity component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent (typeof (CustoGravObject))]
[RequireComponent (typeof (Rigidbody))]
public class Shu : Folk
{
	#region public types
	public enum ChargeState
	{
		Normal,
		ChargeRelease,
	}
	#endregion
	
	#region private const variables
	/// <summary>
	/// Capacity of the four parallel blossom arrays. blossomsNextFree is the stack top.
	/// </summary>
	private const int BLOSSOMS_MAX = 12;
	
	/// <summary>
	/// Compared with timeSinceCollisionDetection in GetPushVector to choose between the surface
	/// direction and the planet tangent.
	/// </summary>
	private const float terrainHuggingCollisionTimeout = 0.30f;		// If we haven't seen a collision in a while, don't assume we are close
	#endregion
	
	#region public static variables
	/// <summary>
	/// Burn per second while nitro is active, so a full store of 1.0 lasts 10 seconds.
	/// </summary>
	public const float NITRO_BURN_RATE = 0.1f;
	public const float NITRO_MAX_STORED = 1.0f;
	#endregion

	#region public variables 	
	public ShuBody myBody;
	public string propertyFile;
	public string propertyFileAirShip;
	public bool showJumpDebug = false; //debug
	public ParticleSystem[] jumpEffects = null;
	public ParticleSystem touchGroundEffect = null;
	public ParticleSystem spreadSeedEffect = null;
	#endregion
	
	#region private variables
	
	/// <summary>
	/// Slot-indexed parallel arrays, where only slots below blossomsNextFree hold a blossom.
	/// Positions and rotations are laid out once in Init.
	/// </summary>
	private Blossom[] blossoms = new Blossom[BLOSSOMS_MAX];
	private int blossomsNextFree = 0;
	private Vector3[] blossomPositions = new Vector3[BLOSSOMS_MAX];
	private Quaternion[] blossomRotations = new Quaternion[BLOSSOMS_MAX];
	private PlantBudFlower[] blossomFlowerInstances = new PlantBudFlower[BLOSSOMS_MAX];
	
	/// <summary>
	/// Plants whose death animation this Shu started; KillPlantsUpdate removes them when the
	/// animation finishes.
	/// </summary>
	private List<PlantRoot> plantsDyingByOurHandBwaHaHa 	= new List<PlantRoot>();
	/// <summary>
	/// Plants being pulled toward the Shu while eat is held. Those released early move to
	/// plantsGettingUpchucked.
	/// </summary>
	private List<PlantRoot> plantsGettingTheEatOn	= new List<PlantRoot>();
	private List<PlantRoot> plantsGettingUpchucked = new List<PlantRoot>();
	
	private LifeRadiationWave radiationWave = new LifeRadiationWave();
	private LifeRadiationWave radiationWave2 = new LifeRadiationWave();
	
	private CustoGravObject gravObj;
	
	/// <summary>
	/// Starts large so CanJump stays false until a charge release resets it.
	/// </summary>
	private float timeSinceJumpRequested = 100f;
	
	private WorldCellStatus lastNitroCellStatus;
	private WorldCell lastNitroCell;
	
	#endregion
	
	#region easy access variables
	public ShuMode CurrentMode { get; private set; }
	public ChargeState MyChargeState { get; private set; }
	
	public float LastSizeFactor01 { get; private set; }
	public float LastSize { get; private set; }
	public bool IsStopped { get; private set; }
	
	private float _chargeTime;
	private float _chargeReleaseTime;
	
	public ShuProperties Properties { get; set; } // Temporary so that tuning can be done whilst game is running
	
	public int NumBlossoms 
	{
		get { return blossomsNextFree; }
	}
	
	public bool IsFullOfBlossoms
	{
		get { return blossomsNextFree == BLOSSOMS_MAX; }
	}
	
	public float GravMultiplierBase 
	{ 
		get; 
		set; 
	}
	
	public float NitroStored { get; private set; }
	private float jumpNormalisedCharge;
	public bool NitroIsFull 
	{
		// Exact equality works because both nitro gains clamp to NITRO_MAX_STORED, which stores
		// exactly the maximum.
		get{ return NitroStored == NITRO_MAX_STORED; }
	}
	public bool NitroActive { get; private set; }
	#endregion
	
	#region public methods
	public bool HasMoreBlossoms
	{
		get
		{
			return blossomsNextFree != 0;
		}	
	}
	
	/// <summary>
	/// Returns the top of the stack. Check HasMoreBlossoms first, since an empty stack would index
	/// -1.
	/// </summary>
	public PlantBudFlower GetNextBlossom()
	{
		PlantBudFlower toReturn = blossomFlowerInstances[blossomsNextFree-1];
		return toReturn;
	}
	
	public void EatBlossom(PlantBudFlower bloss)
	{
		// Each blossom gives one twelfth of blossomNitro. For example, a blossomNitro of 0.6 adds
		// 0.05.
		NitroStored = Mathf.Clamp(NitroStored + bloss.ThePlantProperties.blossomNitro / BLOSSOMS_MAX, 0, NITRO_MAX_STORED);
		// Pops the top slot's seed whichever flower was passed, then shuts down the passed flower.
		blossoms[--blossomsNextFree].FreeSeed();
		
		bloss.MyRecycleableItem.ShutDownRecycleable();
	}
	
	public void StartNitro()
	{
		// With no stored nitro, the call changes nothing.
		if(NitroStored == 0) return;
		NitroActive = true;
		
		if(LastNearestWorld!=null)
		{
			// Remembers the cell under the Shu so FolkUpdate can keep advancing that cell's status
			// while nitro burns.
			lastNitroCell = LastNearestWorld.WorldCells[LastCellIndexOnWorld];
			lastNitroCellStatus = LastNearestWorld.MyWorldStatus.CellStatus[LastCellIndexOnWorld];
			Debug.Log("Started nitro on cell "+lastNitroCell.CellIndex);
		}
	}
	
	public void StopNitro()
	{
		NitroActive = false;
		if(lastNitroCellStatus != null)
			Debug.Log("Stopped nitro on cell "+lastNitroCell.CellIndex);
	}
	
	public bool HasPlantUnder
	{
		get 
		{ 
			if(LastNearestWorld!=null)
				return LastNearestWorld.WorldCells[LastCellIndexOnWorld].MyPlant != null; 
			return false;
		}
	}
	
	/// <summary>
	/// Needs LastNearestWorld to be non-null; HasPlantUnder checks this.
	/// </summary>
	public PlantRoot GetPlantUnder()
	{
		return LastNearestWorld.WorldCells[LastCellIndexOnWorld].MyPlant;
	}
	
	public void KillPlant(PlantRoot plant)
	{
		// Setting the plant type to Guid.Empty clears the cell, and the refresh shows the change.
		plant.OwningCell.MyWorldInstance.MyWorldStatus.CellStatus[plant.OwningCell.CellIndex].PlantType = Guid.Empty;
		plant.OwningCell.RefreshCellInstance_Occasional_All();
		
		// Respawns twice the plant scale, truncated: scale 1.6 gives 3 seeds. The integer
		// Random.Range excludes its maximum, so offsets run from -2 to 1, and the world wraps
		// them.
		int numToRespawn = (int)(2 * plant.OwningCell.MyCellStatus.PlantScale);
		int searchCentre = 2;
		for(int count = 0; count < numToRespawn; count++)
		{
			int chosenCell = plant.OwningCell.MyWorldInstance.WrapCellIndex(plant.OwningCell.CellIndex + UnityEngine.Random.Range(-searchCentre, searchCentre));
			plant.OwningCell.MyWorldInstance.MyWorldStatus.CellStatus[chosenCell].TryToPlaceSeed(plant.ThePlantProperties.guid,false,false);
			plant.OwningCell.MyWorldInstance.MyWorldStatus.CellStatus[chosenCell].UpdateStatusOccasional(0, plant.OwningCell.MyWorldInstance.MyWorldStatus, chosenCell);
			plant.OwningCell.MyWorldInstance.WorldCells[chosenCell].RefreshCellInstance_Occasional_All();
		}
	}
	
	public void EatPlant(PlantRoot plant)
	{
		// Nitro runs from blossomNitro at startScale to plantNitro at scale 1, and InverseLerp
		// clamps outside that range. With startScale 0.2 and scale 0.6 it sits halfway.
		float nitro = Mathf.Lerp(
			plant.ThePlantProperties.blossomNitro,
			plant.ThePlantProperties.plantNitro,
			Mathf.InverseLerp(plant.ThePlantProperties.startScale,1,plant.LocalScale)
			);
		NitroStored = Mathf.Clamp(NitroStored + nitro, 0, NITRO_MAX_STORED);
		
		// Adds the plant's blossoms when there is room. If the stack is full, CollectBlossom
		// returns false and the plant is still removed.
		CollectBlossom(plant.ThePlantProperties.guid);
		plant.OwningCell.MyWorldInstance.MyWorldStatus.CellStatus[plant.OwningCell.CellIndex].PlantType = Guid.Empty;
		plant.OwningCell.RefreshCellInstance_Occasional_All();
		QueueEvent("OnPlantEaten");
	}
	
	public void SetRollBounceMode()
	{
		// Only roll-bounce leaves the body simulated; the other modes make it kinematic.
		rigidbody.isKinematic = false;
		CurrentMode = ShuMode.RollBounce;
	}
	
	public void SetGreenThumbMode()
	{
		rigidbody.isKinematic = true;
		CurrentMode = ShuMode.GreenThumb;
	}
	
	public void SetFreeMode()
	{
		rigidbody.isKinematic = true;
		CurrentMode = ShuMode.Free;			
	}
	
	public override void FolkUpdate()
	{
		// While paused, only the size-derived physics values are refreshed, so property changes
		// still show.
		if(Time.timeScale == 0)
		{
			AdjustProperties();
			return;
		}
	
		if(NitroActive)
		{
			// Check if we have moved world cells for some reason
			if(lastNitroCell!=null && LastNearestWorld == null)
			{
				
			}
			else if(LastNearestWorld!=null && lastNitroCell == null)
			{
				// A world appeared after nitro started with none, so tracking begins on the
				// current cell.
				lastNitroCell = LastNearestWorld.WorldCells[LastCellIndexOnWorld];
				lastNitroCellStatus = LastNearestWorld.MyWorldStatus.CellStatus[LastCellIndexOnWorld];
				Debug.Log("Started nitro on cell "+LastCellIndexOnWorld);
			}
			else if(lastNitroCell != null && LastCellIndexOnWorld != lastNitroCell.CellIndex)
			{
				// Stop the old one
				Debug.Log("Stopped nitro on cell "+lastNitroCell.CellIndex);
				// Start the new one
				lastNitroCell = LastNearestWorld.WorldCells[LastCellIndexOnWorld];
				lastNitroCellStatus = LastNearestWorld.MyWorldStatus.CellStatus[LastCellIndexOnWorld];
				Debug.Log("Started nitro on cell "+LastCellIndexOnWorld);
			}
			
			// Update the previous cell's status
			if(lastNitroCell != null)
			{
				// Advances the tracked cell by the real seconds since its last timestamp, then
				// restamps it, so the next frame adds only new time.
				DateTime now = TimeController.GetTime();
				lastNitroCellStatus.UpdateStatusOccasional((float)(now-lastNitroCellStatus.LastTimeStamp).TotalSeconds, lastNitroCell.MyWorldInstance.MyWorldStatus, lastNitroCell.CellIndex);
				lastNitroCellStatus.LastTimeStamp = now;
				lastNitroCell.RefreshCellInstance_Occasional_All();
			}

			// Burns nitro, clamps at zero and stops nitro.
			NitroStored -= Time.deltaTime * NITRO_BURN_RATE;
			if(NitroStored <= 0)
			{
				NitroStored = 0;
				StopNitro();
			}
		}
		
		if(CurrentMode == ShuMode.RollBounce)
		{
			// The PewPew press toggles between roll-bounce and air-ship and reloads the matching
			// property file. Entering air-ship resets the charge to 0, which gives a size factor
			// of 1, the large size.
			if(Control_PewPew_Down)
			{
				CurrentMode = ShuMode.AirShip;
				Properties = ShuProperties.Load(propertyFileAirShip);
				MyChargeState = ChargeState.Normal;
				SetNormalisedCharge(0);
				AdjustProperties();
				myBody.FlySpikeActivate();
			} 
		}
		else if(CurrentMode == ShuMode.AirShip)
		{
			if(Control_PewPew_Down)
			{
				CurrentMode = ShuMode.RollBounce;
				// Returning loads propertyFile, which ChangeProperties may have replaced.
				Properties = ShuProperties.Load(propertyFile);
				myBody.FlySpikeDeactivate();
			}
		}
		
		switch(CurrentMode)
		{
			case ShuMode.RollBounce:
				RollBounceUpdate();
				KillPlantsUpdate();
				ShakeUpdate();
				EatUpdate();
				break;
			case ShuMode.GreenThumb:
				ShakeUpdate();
				break;
			case ShuMode.Free:
				break;
			
			case ShuMode.AirShip:
				AdjustProperties();
				ShakeUpdate();
				EatUpdate();
				break;
		}
		
		// Spread life
		if(LastNearestWorld != null)
		{
			// Life radiation reaches further as the Shu grows: radii are size + 0.2 and size + 6.
			LastNearestWorld.ReceiveLifeRadiation(LastCellIndexOnWorld, MyTransform.position, LastSize +0.2f , LastSize +6f);
		}
		radiationWave.Update(Time.deltaTime);
		radiationWave2.Update(Time.deltaTime);
	}
	
	private void RollBounceUpdate()
	{

		
		// Normal accumulates charge; ChargeRelease counts the size back up before charging can
		// start again.
		switch(MyChargeState)
		{
			case ChargeState.Normal:
				HandleCharging(Time.deltaTime);
				break;
			case ChargeState.ChargeRelease:
				HandleChargeRelease(Time.deltaTime);
				break;
		}
	}
	
	private void KillPlantsUpdate()
	{
		// Check for plants to kill
		if(LastNearestWorld != null && 
			LastNearestWorld.MyWorldStatus.CellStatus[LastCellIndexOnWorld].PlantDead &&
			LastNearestWorld.WorldCells[LastCellIndexOnWorld].MyPlant != null &&
			!(LastNearestWorld.WorldCells[LastCellIndexOnWorld].MyPlant.IsDying) )
		{
			// The IsDying check keeps a plant from being added twice while it animates.
			plantsDyingByOurHandBwaHaHa.Add(LastNearestWorld.WorldCells[LastCellIndexOnWorld].MyPlant);
			LastNearestWorld.WorldCells[LastCellIndexOnWorld].MyPlant.StartDie();
		}
		
		// Kill any plants we are currently animating
		for(int i = 0; i < plantsDyingByOurHandBwaHaHa.Count; i++)
		{
			if(plantsDyingByOurHandBwaHaHa[i].AnimateDying())
			{
				// Dead! Now remove from the list
				KillPlant(plantsDyingByOurHandBwaHaHa[i]);
				// Stepping i back keeps the element that moved into index i from being skipped.
				plantsDyingByOurHandBwaHaHa.RemoveAt(i);
				i--;
			}
		}
	}

	private void EatUpdate()
	{
		if(Control_Eat_Down) 
		{
			// A full stack gives a different mouth event, because eating would collect nothing.
			if(blossomsNextFree == BLOSSOMS_MAX)
			{
				QueueEvent ("OnFullBellyCannotEat");
			}
			else
			{
				QueueEvent ("OnOpenMouth");
			}
		}
		if(Control_Eat_Up) QueueEvent ("OnCloseMouth");
		
		if(Control_Eat && blossomsNextFree != BLOSSOMS_MAX)
		{
			if(HasPlantUnder)
			{
				PlantRoot myPlant = GetPlantUnder();
				
				if(!myPlant.IsBeingEaten && !myPlant.IsBeingUpchucked && !myPlant.IsDying)
				{
					myPlant.StartEat();
					plantsGettingTheEatOn.Add( myPlant );
				}
			}
		}
		else if(plantsGettingTheEatOn.Count != 0) // If you no longer have the bloss, let it go
		{	
			// i--,i++ leaves i at 0, so each pass takes the first element and RemoveAt shifts the
			// next one down until the list is empty. Every held plant moves to the upchuck list.
			for(int i = 0; i < plantsGettingTheEatOn.Count; i--,i++)
			{

				plantsGettingTheEatOn[i].IsBeingUpchucked = true;
				plantsGettingTheEatOn[i].IsBeingEaten = false;
				plantsGettingUpchucked.Add( plantsGettingTheEatOn[i] );
				plantsGettingTheEatOn.RemoveAt(i);
			}
		}
		
		for(int i = 0; i < plantsGettingTheEatOn.Count; i++)
		{	
			// The plant is drawn toward the Shu's current position; when AnimateEating reports
			// done, it is eaten and removed.
			plantsGettingTheEatOn[i].EatLocation = MyTransform.position;
			if(plantsGettingTheEatOn[i].AnimateEating())
			{
				EatPlant(plantsGettingTheEatOn[i] );
				plantsGettingTheEatOn.RemoveAt( i );
				i--;
			}
		}
		
		for(int i = 0; i < plantsGettingUpchucked.Count; i++)
		{
			if(plantsGettingUpchucked[i].AnimateUpchuck() )
			{
				// The flag is cleared so the plant can be eaten again.
				plantsGettingUpchucked[i].IsBeingUpchucked = false;
				plantsGettingUpchucked.RemoveAt( i );
				i--;
			}
		}
	}
	
	private void ShakeUpdate()
	{
		// Pops one blossom per frame that Control_Shake is true. Without a nearest world no
		// blossom is used, but the effect and event still fire.
		if(Control_Shake && blossomsNextFree > 0) 
		{
			if(LastNearestWorld != null)
			{
				blossomsNextFree--;
				
				Guid shuSeed = blossoms[blossomsNextFree].SeedSeed;
				
				//go to where shu is and plant the seed randomly. seed will choose most suitable place
				int numberOfSeeds = 1;
				for (int i = 0; i != numberOfSeeds; i++)
				{
					float plantChance = 1f;
					// With one seed and a chance of 1, exactly one seed goes into the current
					// cell.
					int cellToPlantIn = LastNearestWorld.MyWorldStatus.WrapCellIndex(LastCellIndexOnWorld + i );
					
					//drop seeds in a circle
					if(UnityEngine.Random.value < plantChance){
						LastNearestWorld.MyWorldStatus.CellStatus[cellToPlantIn].TryToPlaceSeed(shuSeed,false,false);

						LastNearestWorld.MyWorldStatus.CellStatus[cellToPlantIn].UpdateStatusOccasional(0, LastNearestWorld.MyWorldStatus, cellToPlantIn);
						LastNearestWorld.WorldCells[cellToPlantIn].RefreshCellInstance_Occasional_All();
					}

				}
				
				// The seed was read above before its slot is freed and its flower shut down.
				blossoms[blossomsNextFree].FreeSeed();
				blossomFlowerInstances[blossomsNextFree].MyRecycleableItem.ShutDownRecycleable();
				blossomFlowerInstances[blossomsNextFree] = null;
				
			}
			
			if(spreadSeedEffect!=null)
				spreadSeedEffect.Play();
			
			QueueEvent ("OnShake");
		}
	}
	
	public override void FolkFixedUpdate()
	{
		switch(CurrentMode)
		{
			case ShuMode.RollBounce:
				RollBounceFixedUpdate();
				break;
			case ShuMode.GreenThumb:
				break;
			case ShuMode.Free:
				break;
			
			case ShuMode.AirShip:
				AirShipFixedUpdate();
				break;
		}
	}
	
	private void AirShipFixedUpdate()
	{
		// Multiplying by mass makes the pushes act as accelerations whatever the current size.
		rigidbody.AddForce(
				(LastPlanetTangent   * Control_HorizontalAxis * Properties.MaxLeftRightPush +
				LastUpVector 			* Control_VerticalAxis   * Properties.MaxUpDownPush) 
			* rigidbody.mass);
	}
	
	#endregion
	
	#region private methods
	
	private void RollBounceFixedUpdate()
	{
		if(MyJumpState == JumpState.JumpExecuting)
		{
			// JumpExecuting lasts a single fixed step.
			MyJumpState = JumpState.NotJumping;
		}
		
		HandleTorqueAndPush(Time.fixedDeltaTime);
		AdjustProperties(); // Better here as we are working with fixedupdate physics values
		HandleJump(Time.fixedDeltaTime);
	}
	
	private Vector3 GetPushVector()
	{
		// If we have a recent, valid collision... use that as a basis for direction
		if(timeSinceCollisionDetection <= terrainHuggingCollisionTimeout)
		{
			// Rotating the last collision normal by -90° about z gives a direction along the
			// surface, and the axis sets its sign.
			return Quaternion.Euler(0, 0, -90) * LastCollisionNormal * Control_HorizontalAxis;
		}
		else
		{
			if(touchGroundEffect!=null)
				if(touchGroundEffect.isPlaying)
					touchGroundEffect.Stop();
			
			// With no recent contact the ground effect stops, and the push follows the planet
			// tangent.
			return LastPlanetTangent  * Control_HorizontalAxis;
		}
	}
	
	private void HandleTorqueAndPush(float timePassed)
	{
		// Movement
		if(Control_HorizontalAxis != 0)
		{
			Unfreeze(); // Set rigidbody to kinematic = false
			
			Vector3 push = GetPushVector();
			Vector3 linearVel = Vector3.Project(rigidbody.velocity, LastPlanetTangent);
			
			// Pushes only below the speed limit or against the current tangential velocity, so
			// braking is always allowed.
			if(linearVel.magnitude < Properties.SpeedLimitX || Vector3.Dot(linearVel, push ) < 0 )
			{
				rigidbody.AddForce(push * Properties.MaxLeftRightPush * rigidbody.mass);
			}
			
			// Rotate in the opposite direction we are going
			Vector3 torqueDirection = new Vector3(0, 0, -Control_HorizontalAxis);
			// An uncharged Shu (charge 0) gets MaxTorqueWhenLarge; a fully charged one gets
			// MaxTorqueWhenSmall.
			float torqueToApply = Properties.MaxTorqueWhenSmall + 
				InversedNormalisedCharge() * (Properties.MaxTorqueWhenLarge - Properties.MaxTorqueWhenSmall);
			
			rigidbody.AddTorque( torqueDirection * torqueToApply );
		}
		else if(!Control_Charge && MyJumpState == JumpState.NotJumping) // If you touch Charge, we stay still.
		{
			// If we are going reeeeally slowly
			if(rigidbody.angularVelocity.magnitude < Properties.FullStopThresholdRot)
			{
				// Freezes only when it is slow on both rotation and movement and touched terrain
				// recently; otherwise a damping torque opposes the spin.
				if(rigidbody.velocity.magnitude < Properties.FullStopThresholdLin && 
					timeSinceCollisionDetection < Properties.OnGroundTimeThresh && LastCollisionType == CollisionType.Terrain )
				{
					Freeze();
				}
				else
				{
					Vector3 toStop = -Properties.StoppingPowerLarge * rigidbody.angularVelocity;
					rigidbody.AddTorque(toStop);
				}
			}
			else // Slow us down
			{
				Vector3 toStop = -Properties.StoppingPowerLarge * rigidbody.angularVelocity;
				rigidbody.AddTorque(toStop);
			}
		}
	}
	
	private void AdjustProperties()
	{
		float normalisedCharge = NormalisedCharge();
		// Charge 0 gives factor 1, the large size. At charge 0.25 the factor is 0.75, giving
		// SmallSize + 0.75 × (LargeSize − SmallSize).
		LastSizeFactor01 = (1-normalisedCharge);
		
		LastSize =   Mathf.Lerp(Properties.SmallSize, Properties.LargeSize, LastSizeFactor01);
		
		this.transform.localScale = Vector3.one * LastSize;
		
		rigidbody.mass = Mathf.Lerp(Properties.SmallMass, Properties.LargeMass,LastSizeFactor01);
		rigidbody.maxAngularVelocity = Mathf.Lerp(Properties.RotationLimitWhenSmall, Properties.RotationLimitWhenLarge, LastSizeFactor01);
		
		if(Control_Eat)
			rigidbody.drag = Properties.DragWhenEating;
		else
			rigidbody.drag = Mathf.Lerp(Properties.DragWhenSmall, Properties.DragWhenLarge,LastSizeFactor01);
		
		collider.material.dynamicFriction = Mathf.Lerp(Properties.DynamicFrictionWhenSmall, Properties.DynamicFrictionWhenLarge,LastSizeFactor01);
		collider.material.staticFriction = Mathf.Lerp(Properties.StaticFrictionWhenSmall, Properties.StaticFrictionWhenLarge,LastSizeFactor01);
		
		// Bounciness only rises in the upper half of the factor: 0.5 or less gives the small
		// value, and 0.75 maps to 0.5.
		collider.material.bounciness = Mathf.Lerp(Properties.BouncinessWhenSmall, Properties.BouncinessWhenLarge,Mathf.Clamp01((LastSizeFactor01-0.5f)*2));
		
		gravObj.gravMultiplier = GravMultiplierBase * Mathf.Lerp(Properties.GravMultSmall, Properties.GravMultLarge, LastSizeFactor01);
	}
	
	private void HandleCharging(float timePassed)
	{
		if(Control_Charge)
		{
			Unfreeze();
			// Play anim
			QueueEvent("OnCharge");
			
			if(_chargeTime < Properties.TotalChargeTime)
			{
				// Charge accumulates and is capped at TotalChargeTime.
				_chargeTime+=timePassed;	
				if(_chargeTime > Properties.TotalChargeTime) _chargeTime = Properties.TotalChargeTime;
			}
		}
		else if(Control_Charge_Just_Released)
		{
			Unfreeze();
			// Prepare to jump
			MyJumpState = JumpState.LookingToJump;
			
			QueueEvent ("OnChargeRelease");
			// With eat held the request timer is not reset, so CanJump stays false and the jump
			// lapses.
			if(!Control_Eat)
				timeSinceJumpRequested = 0;
			
			float normalisedCharge = NormalisedCharge();
			jumpNormalisedCharge = normalisedCharge;
			_chargeTime = 0;		
			
			MyChargeState = ChargeState.ChargeRelease;
			
			// The release phase starts at the same normalised charge, so size recovers smoothly as
			// it counts down.
			SetNormalisedCharge(normalisedCharge);
		}
	}
	
	private void HandleChargeRelease(float timePassed)
	{	
		_chargeReleaseTime += timePassed;
		// The release phase lasts TotalChargeReleaseTime, then charging is possible again.
		if(_chargeReleaseTime > Properties.TotalChargeReleaseTime)
		{
			_chargeReleaseTime = 0;
			MyChargeState = ChargeState.Normal;
		}		
	}
	
	private float InversedNormalisedCharge()
	{
		return 1-NormalisedCharge();
	}
	
	private float NormalisedCharge()
	{
		float toReturn = 0;
		
		switch(MyChargeState)
		{
			case ChargeState.Normal:
				toReturn = _chargeTime / Properties.TotalChargeTime;
				break;
			case ChargeState.ChargeRelease:
				// Falls from 1 to 0 over the release. With a total of 0.5 and 0.125 elapsed it
				// gives 0.75.
				toReturn = (Properties.TotalChargeReleaseTime - _chargeReleaseTime ) / Properties.TotalChargeReleaseTime;
				break;
		}
		
		return toReturn;
	}
	
	private void SetNormalisedCharge(float normalisedCharge)
	{
		switch(MyChargeState)
		{
			case ChargeState.Normal:
				_chargeTime = normalisedCharge * Properties.TotalChargeTime;
				break;
			case ChargeState.ChargeRelease:
				// Inverse of the release branch of NormalisedCharge.
				_chargeReleaseTime = Properties.TotalChargeReleaseTime - normalisedCharge  * Properties.TotalChargeReleaseTime;
				break;
		}
	}
	
	private void HandleJump(float timePassed)
	{
		if(CanJump() && MyJumpState == JumpState.LookingToJump)
		{
			// Apply jump velocity in the direction of the normal
			MyJumpState = JumpState.JumpExecuting;
			// Pushes the collision timer far past the window so CanJump cannot succeed again at
			// once.
			timeSinceCollisionDetection = 200;
			
			Vector3 normalToUseToJump = LastCollisionNormal;
			
			Vector3 side = Quaternion.Euler(0,0,-90) * LastUpVector * Control_HorizontalAxis;
			// If the contact normal points away from the input side, as when pressing into a wall,
			// the jump bends toward up by |axis|.
			if(Vector3.Dot(normalToUseToJump, side) < 0)
			{
				float clampedAxis = Mathf.Abs(Control_HorizontalAxis);
				normalToUseToJump = Vector3.Lerp(normalToUseToJump, LastUpVector, clampedAxis);
			}
			
			// We only want to act in the direction of the normal for velocity when we jump
			Vector3 projectVelVert1 = Vector3.Project(rigidbody.velocity, normalToUseToJump);
			// The velocity along the jump normal is replaced by the desired one. For example, 2
			// along the normal and a desired 8 adds 6, and full charge asks for Min + Max.
			Vector3 desiredJumpVelVert = normalToUseToJump * (Properties.MinJumpVelocity + jumpNormalisedCharge * Properties.MaxJumpVelocity);
			
			Vector3 deltaVert = desiredJumpVelVert-projectVelVert1;
			
			rigidbody.AddForce(deltaVert, ForceMode.VelocityChange);
			QueueEvent ("OnJump");
			foreach(ParticleSystem effect in jumpEffects)
			{
				effect.Play();
			}
			
			if(showJumpDebug)
			{
				// Assume the worst
				string jumpType = "early";							
				if(timeSinceJumpRequested > 0) jumpType = "early";
				else if(timeSinceCollisionDetection > 0) jumpType = "late";
				else jumpType = "right on";
				
				Debug.Log(
						 "Jump (" +
					projectVelVert1.magnitude + ", " +
					deltaVert.magnitude + ", " + 
					string.Format("{0:0.00}",jumpNormalisedCharge)   +  ", "+ 
					jumpType +
				   ")\n" +
					"jump normal: " + normalToUseToJump + "\n" +
					"last collision normal: " + LastCollisionNormal + "\n" +
					"last up vector: " + LastUpVector + "\n" +
					"charge: " + string.Format("{0:0.00}",jumpNormalisedCharge)  + "\n" +
					"type: "+jumpType+"\n" +
					"pre-jump vert vel: " + projectVelVert1 + "\n" +
					"vert vel added: " + deltaVert.magnitude
					);
						
				// Each debug jump creates a new GameObject with a JumpDebugger.
				GameObject dbg = new GameObject();
				JumpDebugger db = dbg.AddComponent<JumpDebugger>();
				db.DoJumpDebug(normalToUseToJump, rigidbody.velocity,rigidbody.velocity + deltaVert, rigidbody.position);
			}
			
			if(LastNearestWorld)
			{
				// Wave strength is the added velocity; a soft-body contact also sends a wave from
				// the cell's root.
				radiationWave.StartWaveJumpVel(
					LastNearestWorld, 
					LastCellIndexOnWorld, 
					MyTransform.position, 
					deltaVert.magnitude
					);
				
				if(LastCollisionType == CollisionType.SoftBody)
				{
					radiationWave2.StartWaveJumpVel(
						LastNearestWorld,
						LastCellIndexOnWorld,
						LastNearestWorld.WorldCells[LastCellIndexOnWorld].RootPosition,
						deltaVert.magnitude
						);
				}
			}
			
			// Moves the request timer past the window so no jump fires until the next release.
			timeSinceJumpRequested = Properties.TimeBeforeCollisionWeCanPrepJump + 1f;
			jumpNormalisedCharge = 0f;
		}
		else if(MyJumpState == JumpState.LookingToJump && timeSinceJumpRequested >= Properties.TimeBeforeCollisionWeCanPrepJump)
		{
			// Jump is no longer valid. Another object has likely restricted availability.
			MyJumpState = JumpState.NotJumping;
		}
		// Both timers advance by the fixed step on every call, jump or not.
		timeSinceCollisionDetection += timePassed;
		timeSinceJumpRequested += timePassed;
		

	}
	
	public bool CanJump()
	{
		return (timeSinceCollisionDetection < Properties.TimeAfterCollisionWeCanJump) && 
				(timeSinceJumpRequested < Properties.TimeBeforeCollisionWeCanPrepJump) &&
				LastCollisionNormal != Vector3.zero;
	}

	public override void Init ()
	{
		// Start out big
		Properties = ShuProperties.Load(propertyFile);
		gravObj = GetComponent<CustoGravObject>();
		
		if(myBody != null) myBody.Init(this);
		
		// --------------------------------------------------
		// Set up flowers and positions, important!
		// --------------------------------------------------
		float angle = 360f / blossomPositions.Length;
		float angleRandomMax = 0.1f;
		float heightInFlower = 0.5f;
		float angleCurrent = 0f;
		List<Vector3> randomisedPositions = new List<Vector3>();
		List<Quaternion> randomisedRotations = new List<Quaternion>();
		
		for(int i = 0; i < blossomPositions.Length; ++i)
		{
			// Calculate and add a slight randomisation of the next base point
			angleCurrent += angle+Mathf.Lerp(-angleRandomMax, angleRandomMax, UnityEngine.Random.value);
			
			// Add this as a prototype onto the list of things to pick from
			randomisedRotations.Add(Quaternion.Euler(0, 0, angleCurrent) * 
				Quaternion.Euler(-Mathf.Lerp(5f, 35f, UnityEngine.Random.value), 0, 0));
			randomisedPositions.Add(randomisedRotations[i] * Vector3.up * heightInFlower + Vector3.back * heightInFlower * 0.5f);
		}
		
		// Randomly add members from the randomised list
		for(int i = 0; i < blossomPositions.Length; ++i)
		{
			// Drawing without replacement shuffles the slot order, so blossoms fill random places
			// around the ball.
			int fromInRandom = UnityEngine.Random.Range(0, randomisedPositions.Count);
			blossomPositions[i] = randomisedPositions[fromInRandom];
			blossomRotations[i] = Quaternion.Euler(0, 0, randomisedRotations[fromInRandom].eulerAngles.z);// Only needs Z, else undesirable visual effect
			randomisedPositions.RemoveAt(fromInRandom);
			randomisedRotations.RemoveAt(fromInRandom);
		}
		
		// --------------------------------------------------
		
		// Apply owngameobject to fsms
		for(int i = 0; i < stateMachines.Count; i++)
		{
			var myRigidBodyVariable = stateMachines[i].FsmVariables.GetFsmGameObject("myRigidbody");
			// Points each state machine's myRigidbody variable at this object when the variable
			// exists.
			if(myRigidBodyVariable!=null)myRigidBodyVariable.Value = gameObject;
		}
	}
	
	public override float GetNeededHeightFromTerrain()
	{
		// One and a half times the current radius.
		return Mathf.Lerp(Properties.SmallSize, Properties.LargeSize, LastSizeFactor01) * 1.5f;
	}
	
	public override float Density
	{
		get 
		{
			// Density falls from 1.0 at factor 0 to 0.1 at factor 1.
			return 1.0f - 0.90f * LastSizeFactor01;
		}
	}
	
	public override float Radius 
	{ 
		get
		{
			return Mathf.Lerp(Properties.SmallSize, Properties.LargeSize, LastSizeFactor01);
		} 
	}
	
	public override void FolkRespondToCollision(Collision collision)
	{
		// A rigidbody hitting a frozen Shu unfreezes it; otherwise terrain contact starts the
		// ground effect.
		if(IsFrozen && collision.rigidbody!=null)//collision with rigidbody
		{
			Unfreeze();
		}
		else if(LastCollisionType == CollisionType.Terrain && 
			touchGroundEffect!=null && 
 			!touchGroundEffect.isPlaying)
			{
			touchGroundEffect.Play();
		}
	}

	public override void ChangeProperties (string newProperties)
	{
		Properties = ShuProperties.Load(newProperties);
		propertyFile = newProperties;
	}
	
	public bool CollectBlossom(Guid seedSeed)
	{	
		// A full stack collects nothing and returns false.
		if(blossomsNextFree == BLOSSOMS_MAX) return false;
		
		// Adds blossomsPerFlower, capped at capacity: with 10 held and 4 per flower, only 2 are
		// added.
		int newUpperBound = Mathf.Min(BLOSSOMS_MAX, blossomsNextFree + PlantDatabase.PropertiesByGuid[seedSeed].blossomsPerFlower);
		
		for(int i = blossomsNextFree; i < newUpperBound; i++)
		{
			blossoms[i].SeedWith(seedSeed);
			
			RecycleableItem flowerItem = RecyclingCentre.CreateNew(PlantDatabase.PropertiesByGuid[seedSeed].recyclingCentreFlowers);
			
			// If no flower item is created, the slot is still seeded and counted.
			if(flowerItem != null)
			{
				
				flowerItem.MyTransform.parent = MyTransform;
				flowerItem.MyTransform.localPosition = blossomPositions[i];
				flowerItem.MyTransform.localRotation = blossomRotations[i];
				
				blossomFlowerInstances[i] = flowerItem.GetComponent<PlantBudFlower>();
				if(blossomFlowerInstances[i] == null)
				{
					Debug.LogError("Flower that is not a flower.");
				}
				
				blossomFlowerInstances[i].Init(PlantDatabase.PropertiesByGuid[seedSeed], null,0, 1);
				blossomFlowerInstances[i].FlowerIndex = 1;
				blossomFlowerInstances[i].Maturity = 0.9f;
				blossomFlowerInstances[i].SetLifeMineInstant(1.0f);
				blossomFlowerInstances[i].PrepForShu();
			}
		}
		
		blossomsNextFree = newUpperBound;
		
		QueueEvent("Blossom Collected");
		if(blossomsNextFree == BLOSSOMS_MAX)
		{
			// The full-belly event depends on whether eat is held.
			if(Control_Eat)
			{
				QueueEvent("OnFullBellyCannotEat");
			}
			else
			{
				QueueEvent ("OnFullBelly");
			}
		}
		return true;
	}
	#endregion
}
