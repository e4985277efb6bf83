/*
 * Drives a ball-like character that shrinks as a jump charge builds and grows back after release,
 * then leaps along a tail aimed with the mouse. FolkUpdate runs the charge state machine per
 * frame, while FolkFixedUpdate applies rolling force and torque, rescales mass, drag, friction and
 * gravity from the current charge, and fires any pending jump. Charge state, the jump timers and
 * the tail vector are fields shared across these calls. Init must run first, because every step
 * reads Properties and the scene objects it looks up. The properties class holds tuning values
 * loaded from XML resources.
 */
using System.IO;
using System.Xml.Serialization;

using HutongGames.PlayMaker;
using UnityEngine;

[RequireComponent(typeof(CustoGravObject))]
[RequireComponent(typeof(Rigidbody))]
public class ShuLongTail : Folk
{
	/// <summary>
	/// Seconds after a contact during which pushing follows that contact's surface instead of the
	/// planet tangent.
	/// </summary>
	private const float terrainHuggingCollisionTimeout = 0.2f;

	public string propertyFile;
	public Animation animationPrefab;

	// DEBUG BOOLS
	public bool showJumpDebug = false;


	private CustoGravObject gravObj;

	public ChargeState MyChargeState { get; private set; }

	private float _chargeTime;
	private float _chargeReleaseTime;

	public float LastSizeFactor { get; private set; }

	public bool IsStopped { get; private set; }

	private GameObject shuTail;
	private GameObject shuTailFill;
	private GameObject shuTailShort;
	private Camera shuCam;

	private Vector3 tailPos;

	public ShuProperties Properties { get; set; }

	public override void FolkUpdate()
	{
		float timePassed = Time.deltaTime;

		// While paused, only the physical properties are refreshed, so scale and mass still follow
		// the current charge.
		if (Time.timeScale == 0)
		{
			AdjustProperties();
			return;
		}

		switch (MyChargeState)
		{
			case ShuLongTail.ChargeState.Normal:
				HandleCharging(timePassed);
				break;

			case ShuLongTail.ChargeState.ChargeRelease:
				HandleChargeRelease(timePassed);
				break;
		}
	}

	public override void FolkFixedUpdate()
	{
		float timePassed = Time.fixedDeltaTime;

		HandleTorqueAndPush(timePassed);
		AdjustProperties();
		HandleJump(timePassed);
	}

	/// <summary>
	/// The collision normal rotated -90 degrees about z is the contact surface's tangent, scaled by
	/// the signed horizontal input.
	/// </summary>
	Vector3 GetPushVector(){
		if(timeSinceCollisionDetection <= terrainHuggingCollisionTimeout){
			return  Quaternion.Euler(0,0,-90) * LastCollisionNormal *  Control_HorizontalAxis;
		} else {
			return LastPlanetTangent * Control_HorizontalAxis;
		}
	}

	void HandleTorqueAndPush(float timePassed)
	{
        
		if (Control_HorizontalAxis != 0)
		{
			Unfreeze();

			Vector3 pushVector = GetPushVector();
			Vector3 currentMoveVelocityX = Vector3.Project(rigidbody.velocity, LastPlanetTangent);

			// Force is added only below the speed limit, or when pushing against the current
			// motion, so braking and reversing always work at top speed.
			if( currentMoveVelocityX.magnitude < Properties.SpeedLimitX || Vector3.Dot(currentMoveVelocityX, pushVector) < 0){
				// Multiplying by mass makes the resulting acceleration the same at every size.
				rigidbody.AddForce(pushVector * Properties.MaxLeftRightPush * rigidbody.mass);
			}
            
			Vector3 torqueDirection = new Vector3(0, 0, -Control_HorizontalAxis);
			// Torque moves from the small value toward the large one as charge drains: the
			// inversed charge equals LastSizeFactor.
			float torqueToApply = Properties.MaxTorqueWhenSmall + InversedNormalisedCharge() * (Properties.MaxTorqueWhenLarge - Properties.MaxTorqueWhenSmall);
            
			rigidbody.AddTorque(torqueDirection * torqueToApply);
		}
		else if (!Control_Charge && MyJumpState == JumpState.NotJumping)
		{
			// With no input, the body freezes only when it is nearly still and has just touched
			// terrain or a soft body; otherwise a damping torque opposes its spin.
			if(rigidbody.angularVelocity.magnitude < Properties.FullStopThresholdRot &&
				rigidbody.velocity.magnitude < Properties.FullStopThresholdLin &&
				timeSinceCollisionDetection < Properties.OnGroundTimeThresh &&
				(LastCollisionType == CollisionType.Terrain || LastCollisionType == CollisionType.SoftBody))
			{
				Freeze();
			} else {
				Vector3 stoppingForce = -Properties.StoppingPowerLarge * rigidbody.angularVelocity;
				rigidbody.AddTorque(stoppingForce);
			}   
		}

	}

	void AdjustProperties()
	{
		float normalisedCharge = NormalisedCharge();

		// LastSizeFactor is 1 with no charge (largest) and 0 at full charge (smallest); every
		// property below interpolates on it.
		LastSizeFactor = 1 - normalisedCharge;

		transform.localScale = Vector3.one * Mathf.Lerp(Properties.SmallSize, Properties.LargeSize, LastSizeFactor);
		rigidbody.mass = Mathf.Lerp(Properties.SmallMass, Properties.LargeMass, LastSizeFactor);
		rigidbody.maxAngularVelocity = Mathf.Lerp(Properties.RotationLimitWhenSmall, Properties.RotationLimitWhenLarge, LastSizeFactor);
		rigidbody.drag = Mathf.Lerp(Properties.DragWhenSmall, Properties.DragWhenLarge, LastSizeFactor);
		collider.material.dynamicFriction = Mathf.Lerp(Properties.DynamicFrictionWhenSmall, Properties.DynamicFrictionWhenLarge, LastSizeFactor);
		collider.material.staticFriction = Mathf.Lerp(Properties.StaticFrictionWhenSmall, Properties.StaticFrictionWhenLarge, LastSizeFactor);
		// Bounciness only rises in the upper half of the size range: a factor of 0.75 gives
		// (0.25)*2 = 0.5, and anything at or below 0.5 uses the small value.
		collider.material.bounciness =  Mathf.Lerp(Properties.BouncinessWhenSmall, Properties.BouncinessWhenLarge, Mathf.Clamp01((LastSizeFactor-0.5f)*2));
		gravObj.gravMultiplier = Mathf.Lerp(Properties.GravMultSmall, Properties.GravMultLarge, LastSizeFactor);

	}

	void HandleCharging(float timePassed)
	{
		if (Control_Charge)
		{
			Unfreeze();
			QueueEvent("OnCharge");

			// Charge time accumulates while the button is held and is capped at TotalChargeTime,
			// so the normalised charge never passes 1.
			if (_chargeTime < Properties.TotalChargeTime)
			{
				_chargeTime += timePassed;
				if (_chargeTime > Properties.TotalChargeTime)
					_chargeTime = Properties.TotalChargeTime;
			}

			Vector3 mousePos = Input.mousePosition;
			// The z set here is the tail's depth from the camera, so ScreenToWorldPoint returns a
			// point on the tail's plane.
			mousePos = new Vector3(mousePos.x, mousePos.y, shuTail.transform.position.z - shuCam.transform.position.z);
			Debug.Log(shuTail.transform.position.z);
			Vector3 worldPos = shuCam.ScreenToWorldPoint(mousePos);

			shuTail.transform.position = new Vector3(worldPos.x, worldPos.y, shuTail.transform.position.z);

			shuTailShort.SetActive(false); shuTail.SetActive(true);

			// tailPos points from the tail tip to the body; the fill is stretched to its length
			// and turned along it, and HandleJump later uses this vector as the jump direction.
			tailPos = transform.position - shuTail.transform.position;
			shuTailFill.transform.localScale = new Vector3(1,tailPos.magnitude, 1);
			shuTailFill.transform.rotation =  Quaternion.FromToRotation(Vector3.up, tailPos);
		}
		else if (Control_Charge_Just_Released)
		{
			Unfreeze();
			MyJumpState = JumpState.LookingToJump;
			QueueEvent("OnChargeRelease");
			// Resetting this timer opens the jump window that CanJump checks during the next fixed
			// steps.
			timeSinceJumpRequested = 0;
			float charge = NormalisedCharge();
			// The charge is captured before _chargeTime is cleared, because the jump needs it
			// after the reset.
			jumpNormalisedCharge = charge;
			_chargeTime = 0f;
			MyChargeState = ChargeState.ChargeRelease;
			// This runs after the state change, so it sets the release timer. For example, with a
			// charge of 0.6 and a release time of 0.1, it stores 0.04, and NormalisedCharge
			// returns (0.1 - 0.04) / 0.1 = 0.6 again. Size then grows back over the remaining 0.06
			// s.
			SetNormalisedCharge(charge);

			shuTailShort.SetActive(true); shuTail.SetActive(false);

		}
	}

	void HandleChargeRelease(float timePassed)
	{
		_chargeReleaseTime += timePassed;
		// When the release period ends, charge reads 0 again and the normal state resumes with
		// _chargeTime already cleared.
		if (_chargeReleaseTime > Properties.TotalChargeReleaseTime)
		{
			_chargeReleaseTime = 0f;
			MyChargeState = ChargeState.Normal;
		}
	}

	#region Helper Functions

	public enum ChargeState
	{
		Normal = 0, 
		ChargeRelease
	}

	float InversedNormalisedCharge()
	{
		return 1f - NormalisedCharge();
	}

	/// <summary>
	/// Normal state reports held charge rising from 0 to 1; release state reports charge falling
	/// from the released value to 0.
	/// </summary>
	float NormalisedCharge()
	{
		float charge = 0f;
		switch (MyChargeState)
		{
			case ChargeState.Normal:
				charge = _chargeTime / Properties.TotalChargeTime;
				break;
			case ChargeState.ChargeRelease:
				charge = (Properties.TotalChargeReleaseTime - _chargeReleaseTime) / Properties.TotalChargeReleaseTime;
				break;
		}
		return charge;
	}

	void SetNormalisedCharge(float normalisedCharge)
	{
		switch (MyChargeState)
		{
			case ChargeState.Normal:
				_chargeTime = normalisedCharge * Properties.TotalChargeTime;
				break;
			case ChargeState.ChargeRelease:
				_chargeReleaseTime = Properties.TotalChargeReleaseTime - normalisedCharge * Properties.TotalChargeReleaseTime;
				break;
		}
	}

	float jumpNormalisedCharge = 0;
	/// <summary>
	/// Starts far outside any jump window, so no jump fires before the first charge release.
	/// </summary>
	float timeSinceJumpRequested = 100;

	void HandleJump(float timePassed)
	{
		if (CanJump() && MyJumpState == JumpState.LookingToJump)
		{
			// Pushing the contact time far into the past makes CanJump false until a new
			// collision, which blocks a second jump from the same contact.
			timeSinceCollisionDetection = 200;
			Vector3 jumpNormal = LastCollisionNormal;


			// if we are inpunting towards the normal then shift the grav so we jump over before the terrain hits us
			Vector3 up = LastUpVector;
			Vector3 pushVector = Quaternion.Euler(0, 0, -90) * up * Control_HorizontalAxis;
			if (Vector3.Dot(jumpNormal, pushVector) < 0)
			{
				float horizontalNormalisedAxis = Mathf.Abs(Control_HorizontalAxis);
				// Full horizontal input replaces the contact normal with the up vector; half input
				// blends halfway.
				jumpNormal = Vector3.Lerp(jumpNormal, up, horizontalNormalisedAxis);
			}

			Vector3 currentVerticalVelocity = Vector3.Project(rigidbody.velocity, jumpNormal);
			// Target speed along the normal is Min + charge * Max; for example, with 16 and 22 at
			// charge 0.5, it is 27.
			Vector3 targetVerticalVelocity = jumpNormal * (Properties.MinJumpVelocity + jumpNormalisedCharge * Properties.MaxJumpVelocity);
			Vector3 verticalVelocityAdded = targetVerticalVelocity - currentVerticalVelocity;
			// Only the magnitude of the velocity shortfall is used, and it is applied along the
			// tail vector rather than the normal.
			rigidbody.AddForce(tailPos.normalized * verticalVelocityAdded.magnitude, ForceMode.VelocityChange);

			QueueEvent("OnJump");
			if(showJumpDebug){
				string jumpType = timeSinceJumpRequested > 0 ? "early" : timeSinceCollisionDetection > 0 ? "late" : "right on";
                
				Debug.Log(("Jump ("+currentVerticalVelocity.magnitude+", "+verticalVelocityAdded.magnitude +", "+string.Format("{0:0.00}", jumpNormalisedCharge)+", "+jumpType+")\nnorm: "+ jumpNormal +"\ncharge: "+string.Format("{0:0.00}",jumpNormalisedCharge) + "\ntype: "+jumpType + "\npre-jump vert vel: " + currentVerticalVelocity + "\nvert vel added: " + verticalVelocityAdded.magnitude));
				GameObject dbug = new GameObject();
				JumpDebugger jd =  dbug.AddComponent<JumpDebugger>();
				jd.DoJumpDebug(jumpNormal, rigidbody.velocity, rigidbody.velocity + verticalVelocityAdded, rigidbody.position);
			}

			// reset jump timers
			timeSinceJumpRequested = Properties.TimeBeforeCollisionWeCanPrepJump + 1;
			jumpNormalisedCharge = 0f;
			MyJumpState = JumpState.NotJumping;

		}
		else if (MyJumpState == JumpState.LookingToJump && timeSinceJumpRequested >= Properties.TimeBeforeCollisionWeCanPrepJump)
		{
			// The jump window lapsed with no contact to leap from.
			MyJumpState = JumpState.NotJumping;
		}

		// Both timers advance every fixed step, whatever branch ran.
		timeSinceCollisionDetection += timePassed;
		timeSinceJumpRequested += timePassed;
	}

	public bool CanJump()
	{
		// A jump needs a recent contact, a recent release, and a real contact normal; the two
		// windows let a release slightly before or after touching ground still count.
		return timeSinceCollisionDetection < Properties.TimeAfterCollisionWeCanJump &&
				timeSinceJumpRequested < Properties.TimeBeforeCollisionWeCanPrepJump &&
				LastCollisionNormal != Vector3.zero;
	}



	#endregion
	#region Initialisation

	public override void Init()
	{
		Properties = ShuProperties.Load(propertyFile);
		gravObj = GetComponent<CustoGravObject>();
		// The animation copy is parented at the body's origin, and each state machine gets it
		// through its "Animator" variable.
		Animation animInstance = Instantiate(animationPrefab) as Animation;
		animInstance.transform.parent = MyTransform;
		animInstance.transform.localPosition = Vector3.zero;
		animInstance.transform.rotation = Quaternion.identity;

		foreach (var stateMachine in stateMachines)
		{
			FsmGameObject animGameObject = stateMachine.FsmVariables.GetFsmGameObject("Animator");
			animGameObject.Value = animInstance.gameObject;
		}

		// Tail parts and the camera are found by scene object name, so renaming them breaks
		// charging and aiming.
		shuTail = GameObject.Find("Tail Long");
		shuTailFill = GameObject.Find("Tail Long/Fill Controller");
		shuTailShort = GameObject.Find("Tail Short");
		GameObject mainCameraObject = GameObject.Find("Main Camera");
		shuCam = mainCameraObject.GetComponent<Camera>();

		// The long tail stays hidden until charging starts.
		shuTail.SetActive(false);
		
	}

	public override float GetNeededHeightFromTerrain()
	{
		return Properties.LargeSize * 2f;
	}

	#endregion

	#region Implementing Folk Functions
	
	public override float Density
	{
		// Ranges from 0.1 when largest to 1 when fully charged.
		get { return 1 - 0.9f * LastSizeFactor; }
	}

	public override float Radius
	{
		get { return Mathf.Lerp(Properties.SmallSize, Properties.LargeSize, LastSizeFactor); }
	}

	public override void FolkRespondToCollision(Collision collision)
	{
		// Only contacts with bodies that have a rigidbody wake a frozen body.
		if (collision.rigidbody != null)
			Unfreeze();
	}

	public override void ChangeProperties(string newProperties)
	{
		Properties = ShuProperties.Load(newProperties);
		propertyFile = newProperties;
	}

	#endregion
}

[System.Serializable]
public class ShuLongTailProperties
{
	public float BouncinessWhenSmall;
	public float DragWhenSmall;
	public float SmallSize = 1.5f;
	public float LargeSize = 3;
	public float SmallMass = 8;
	public float LargeMass = 3;
	public float MaxTorqueWhenLarge = 200;
	public float MaxTorqueWhenSmall = 35;
	public float RotationLimitWhenLarge = 13;
	public float RotationLimitWhenSmall = 27;
	public float MaxLeftRightPush = 9;
	public float SpeedLimitX = 26;
	public float SpeedLimitY = 80;


	public float TotalChargeTime = 1.5f;
	public float TotalChargeReleaseTime = 0.1f;
	public float JumpUpwardSkew = 0.2f; // not used
	public float MinJumpVelocity = 16;
	public float MaxJumpVelocity = 22;
	public float TimeAfterCollisionWeCanJump = 0.25f;
	public float TimeBeforeCollisionWeCanPrepJump = 0.15f;


    public float BouncinessWhenLarge = 0.2f;
    public float DynamicFrictionWhenSmall = 0.4f;
    public float DynamicFrictionWhenLarge = 0.4f;
    public float StaticFrictionWhenSmall = 0.4f;
    public float StaticFrictionWhenLarge = 0.4f;
    public float DragWhenLarge = 0.4f;
    public float GravMultSmall = 4;
    public float GravMultLarge = 1;
    public float StoppingPowerSmall = 45;
    public float StoppingPowerLarge = 45;
    public float FullStopThresholdRot = 0.2f;
    public float FullStopThresholdLin = 1;
	public float OnGroundTimeThresh = 0.001f;

	public void Save(string propertiesFile)
	{
		// Written under Resources so Load can later read it by the same name without the
		// extension.
		var stream = File.Create("Assets/Resources/Shu Properties/" + propertiesFile + ".xml");
		XmlSerializer serializer = new XmlSerializer(typeof(ShuLongTailProperties));
		serializer.Serialize(stream, this);
		stream.Close();
	}

	public static ShuLongTailProperties Load(string propertiesFile)
	{
		ShuLongTailProperties loadedProp;
		TextAsset assetFile = Resources.Load("Shu Properties/" + propertiesFile) as TextAsset;
		if (assetFile != null)
		{
			StringReader xmlStream = new System.IO.StringReader(assetFile.ToString());
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(xmlStream);
			// A null resolver stops the reader from fetching external resources referenced in the
			// XML.
			reader.XmlResolver = null;
			XmlSerializer serializer = new XmlSerializer(typeof(ShuLongTailProperties));
			loadedProp = (ShuLongTailProperties)serializer.Deserialize(reader);
		}
		else
		{
			Debug.LogWarning("The asset Shu Properties/'" + propertiesFile + "' was not found or could not be loaded.");
			// A missing asset yields the field defaults declared above instead of failing.
			loadedProp = Default();
		}

		return loadedProp;
	}

	public static ShuLongTailProperties Default()
	{
		return new ShuLongTailProperties();
	}
}
