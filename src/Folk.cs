/*
 * Abstract base for physics-driven characters on worlds. Each Update finds the nearest world, or
 * else a custom gravity source, to derive the up vector, cell index, surface distance and
 * atmosphere or water transitions. It then runs the subclass's FolkUpdate, sends the queued event
 * names to every listed PlayMaker state machine, and snapshots button states so the edge
 * properties compare against the previous frame. Collision callbacks and ForceRecordCollision
 * store a normal and a collision type and queue an OnCollision event. LateUpdate turns the up
 * vector and that normal into signed angles that place two optional follower transforms. A static
 * list of all started folk feeds the push-above-terrain helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public abstract class Folk : MonoBehaviour
{
	/// <summary>
	/// These fields hold the button states copied in BeginNewInputFrame at the end of each Update,
	/// so the Control_*_Up and Control_*_Down properties compare this frame's input against the
	/// last frame's.
	/// </summary>
	private bool previous_charge;
	private bool previous_eat;
	private bool previous_pewpew;
	/// <summary>
	/// When true, the surface distance is the distance to the current cell's RootPosition instead
	/// of a downward raycast against the Terrain layer.
	/// </summary>
	public bool CheaperHeightCheck;
	/// <summary>
	/// Holds event names gathered during one frame. QueueEvent drops duplicates, so each name
	/// reaches the state machines at most once per frame.
	/// </summary>
	private List<string> queuedEvents = new List<string> ();
	public bool IsUpForSomeTag = true;
	/// <summary>
	/// A driver broadcasts atmosphere and water transitions to all FSMs, not only its own, and is
	/// registered in masterDriver.
	/// </summary>
	public bool IsDriver;

	#region For Override
	public List<PlayMakerFSM> stateMachines = new List<PlayMakerFSM>();
	public Transform OrientedToWorldPositionedToMe;
	public Transform OrientedToGroundPositionedToMe;

	public abstract float Density { get; }
	public abstract float Radius { get; }

	public abstract void Init ();
	public abstract void FolkUpdate ();
	public abstract void FolkFixedUpdate ();
	public abstract float GetNeededHeightFromTerrain ();
	public abstract void FolkRespondToCollision (Collision collision);
	public abstract void ChangeProperties (string newProperties);
	#endregion

	/// <summary>
	/// Each folk adds itself once in Start. Entries that later compare equal to null are removed by
	/// the ForcePush helpers.
	/// </summary>
	private static List<Folk> masterFolkList = new List<Folk>();
	private static List<Folk> masterDriver = new List<Folk>();

	#region Stateful Public Properties
	/// <summary>
	/// Edge example: if Control_Eat was false at the last snapshot and is true now,
	/// Control_Eat_Down is true until BeginNewInputFrame copies the new state.
	/// </summary>
	public bool Control_Charge_Just_Released { get { return previous_charge && !Control_Charge; } }
	public bool Control_Eat_Up { get { return previous_eat && !Control_Eat; } }
	public bool Control_Eat_Down { get { return !previous_eat && Control_Eat; } }
	public bool Control_PewPew_Up { get { return previous_pewpew && !Control_PewPew; } }
	public bool Control_PewPew_Down { get { return !previous_pewpew && Control_PewPew; } }
	public	float				Control_HorizontalAxis { get; set; }
	public	float				Control_VerticalAxis { get; set; }
	public	bool				Control_Charge { get; set; }
	public	bool				Control_PewPew { get; set; }
	public	bool				Control_Shake { get; set; }
	public	bool				Control_Eat { get; set; }
	public	JumpState			MyJumpState { get; protected set; }
	#endregion

	public Vector3 LastUpVector { get; protected set; }
	public Vector3 LastPlanetTangent { get; protected set; }
	public WorldInstance LastNearestWorld { get; private set; }
	public int LastCellIndexOnWorld { get; private set; }

	public float DistanceOffWorldSurface { get; private set; }

	public float DistanceFromWorldCentre { get; private set; }

	public bool InAtmosphere { get; private set; }
	public bool InWater { get; private set; }

	public Transform MyTransform { get; private set; }

	protected void QueueEvent(string eventName)
	{
		if (!queuedEvents.Contains (eventName)) {
			queuedEvents.Add (eventName);
		}
	}

	/// <summary>
	/// Sends each queued name to each state machine in list order, then clears the queue, so events
	/// from FindWorldInfo and FolkUpdate in the same Update arrive together.
	/// </summary>
	private void FireEventsNow()
	{
		for (int i = 0; i < queuedEvents.Count; i++) {
			for (int j = 0; j < stateMachines.Count; j++) {
				stateMachines [j].SendEvent (queuedEvents [i]);
			}
		}
		queuedEvents.Clear ();
	}

	public CollisionType LastCollisionType { get; protected set; }
	
	// CurrentFolk touched this frame
	public bool SoftBodyHitThisFixedUpdate { get; set; }

	public FolkController MyController { get; set; }

	public float LastAngleAroundWorld { get; private set; }
	public float LastAngleOfCollision { get; private set; }
	public Vector3 LastCollisionNormal { get; private set; }

	public void BeginNewInputFrame()
	{
		previous_charge = Control_Charge;
		previous_eat = Control_Eat;
		previous_pewpew = Control_PewPew;
	}

	/// <summary>
	/// Runs on both collision enter and stay, so it re-records the collision for every physics step
	/// while contact lasts, and resets timeSinceCollisionDetection to 0 each time.
	/// </summary>
	private void DealWithCollision(Collision collision)
	{
		QueueEvent ("OnCollision");
		LastCollisionNormal = Vector3.zero;
		// Averages the contact normals by summing and normalising: contacts (0,1,0) and (1,0,0)
		// give about (0.707,0.707,0). If the normals cancel out, the result has zero length and
		// the warning below fires.
		for (int i = 0; i < collision.contacts.Length; i++) {
			LastCollisionNormal += collision.contacts [i].normal;
		}
		LastCollisionNormal = LastCollisionNormal.normalized;
		if (!Mathf.Approximately (LastCollisionNormal.magnitude, 1f)) {
			Debug.LogWarning ("Normalize() failed to normalise. " + LastCollisionNormal + ", mag " + LastCollisionNormal.magnitude);
		}
		// Classification order: another Folk wins first. Otherwise the contact counts as Terrain
		// when the normal is within about 18 degrees of up (dot > 0.95), and anything else is
		// Unknown.
		lastFolkCollidedWith = collision.collider.GetComponent<Folk>();
		if (lastFolkCollidedWith != null) {
			LastCollisionType = CollisionType.WithOtherFolk;
			if (MyController != null) {
				MyController.RespondToCollisionWFolk (lastFolkCollidedWith);
			}
		} else if (Vector3.Dot (LastCollisionNormal, LastUpVector) > 0.95f) {
			LastCollisionType = CollisionType.Terrain;
		} else {
			LastCollisionType = CollisionType.Unknown;
		}
		timeSinceCollisionDetection = 0f;
		FolkRespondToCollision (collision);
	}

	private Folk lastFolkCollidedWith;

	/// <summary>
	/// None and Water record nothing, and Water also skips Unfreeze. Every other type unfreezes the
	/// body and stores the normal as given; a non-unit normal is only logged.
	/// </summary>
	public void ForceRecordCollision(Vector3 normal, CollisionType collisionType)
	{
		if (collisionType == CollisionType.None) {
			return;
		}
		if (collisionType != CollisionType.Water) {
			Unfreeze ();
		}
		if (collisionType == CollisionType.Water) {
			return;
		}
		QueueEvent ("OnCollision");
		if (!Mathf.Approximately (normal.magnitude, 1f)) {
			Debug.LogError ("Recording normal which has bad magnitude. " + normal + ", mag " + normal.magnitude);
		}
		LastCollisionNormal = normal;
		LastCollisionType = collisionType;
	    timeSinceCollisionDetection = 0f;
	}

	void OnCollisionEnter (Collision collision)
	{
		DealWithCollision (collision);
	}

	void OnCollisionStay (Collision collision)
	{
		DealWithCollision (collision);
	}

    /// <summary>
    /// Starts at 100 and drops to 0 whenever a collision is recorded. It is protected so subclasses
    /// can read it.
    /// </summary>
    protected float timeSinceCollisionDetection = 100;

	public bool IsFrozen { get; private set; }

	/// <summary>
	/// Freeze locks every position and rotation axis. Unfreeze keeps only the X and Y rotations and
	/// the Z position locked, so the body moves in the XY plane and spins about Z.
	/// </summary>
	protected void Freeze()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		IsFrozen = true;
	}

	protected void Unfreeze()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		IsFrozen = false;
	}

	/// <summary>
	/// The transform is cached first because FindWorldInfo does nothing while MyTransform is null.
	/// Adding the same driver twice only logs an error, and Init runs last.
	/// </summary>
	private void Start ()
	{
		MyTransform = transform;
		if (!masterFolkList.Contains (this)) {
			masterFolkList.Add (this);
		}
		if (IsDriver) {
			if (masterDriver.Contains (this)) {
				Debug.LogError ("Should not add a driver more than once. What are you thinking?");
			} else {
				masterDriver.Add (this);
			}
		}
		Init ();
	}

	/// <summary>
	/// World info is refreshed before FolkUpdate so the subclass sees current values and can queue
	/// events. The queued events then fire, and the input snapshot is taken last so the edge
	/// properties stay valid during FolkUpdate.
	/// </summary>
	private void Update ()
	{
		FindWorldInfo ();
		FolkUpdate ();
		FireEventsNow ();
		BeginNewInputFrame ();
	}

	private void FixedUpdate ()
	{
		// Cleared before the subclass step, so the flag only reflects hits set during the current
		// physics step.
		SoftBodyHitThisFixedUpdate = false;
		FolkFixedUpdate ();
	}

	private void LateUpdate ()
	{
		// Vector3.Angle gives 0 to 180, and the sign is flipped when x > 0. An up vector of
		// (1,0,0) gives -90 and (-1,0,0) gives +90, which is then used as a Z rotation.
		LastAngleAroundWorld = Vector3.Angle (Vector3.up, LastUpVector);
		LastAngleAroundWorld *= LastUpVector.x > 0 ? -1 : 1;

		LastAngleOfCollision = Vector3.Angle (Vector3.up, LastCollisionNormal);
		LastAngleOfCollision *= LastCollisionNormal.x > 0 ? -1 : 1;

		if (OrientedToWorldPositionedToMe != null) {
			OrientedToWorldPositionedToMe.position = MyTransform.position;
			OrientedToWorldPositionedToMe.rotation = Quaternion.Euler (0, 0, LastAngleAroundWorld);
			OrientedToWorldPositionedToMe.localScale = MyTransform.localScale;
		}
		if (OrientedToGroundPositionedToMe != null) {
			OrientedToGroundPositionedToMe.position = MyTransform.position;
			OrientedToGroundPositionedToMe.rotation = Quaternion.Euler (0, 0, LastAngleOfCollision);
			OrientedToGroundPositionedToMe.localScale = MyTransform.localScale;
		}
	}

	/// <summary>
	/// With no nearest world, up points away from the nearest custom gravity source, or is world up
	/// if there is none. The cell index becomes -1 and both flags are cleared without queuing exit
	/// events.
	/// </summary>
	private void FindWorldInfo ()
	{
		if (this.MyTransform != null) {
			// only deal with the nearest world, or a single world's gravity, until further notice.
			LastNearestWorld = Universe.FindNearestWorldInstance (this.MyTransform.position);
			if (LastNearestWorld == null) {
				CustoGravSource nearestCustomGravityThing = CustoGravSource.FindNearestGravSource (this.MyTransform.position);
				if (nearestCustomGravityThing != null) {
					LastUpVector = (this.MyTransform.position - nearestCustomGravityThing.MyTransform.position).normalized;
				} else {
					LastUpVector = Vector3.up;
				}
				LastCellIndexOnWorld = -1;
				InAtmosphere = false;
				InWater = false;
			} else {
				LastUpVector = (this.MyTransform.position - LastNearestWorld.MyTransform.position).normalized;
				LastCellIndexOnWorld = LastNearestWorld.IdentifyCellByPosition (this.MyTransform.position);
				if (CheaperHeightCheck) {
					DistanceOffWorldSurface = (this.MyTransform.position - (LastNearestWorld.WorldCells [LastCellIndexOnWorld].RootPosition)).magnitude;
				} else {
					Ray r = new Ray (this.MyTransform.position, -LastUpVector);
					RaycastHit hit;
					// The raycast reaches 200 units along -up on the Terrain layer only. On a
					// miss, DistanceOffWorldSurface keeps its previous value.
					int mask = 1 << LayerMask.NameToLayer ("Terrain");
					if (Physics.Raycast (r, out hit, 200, mask)) {
						DistanceOffWorldSurface = hit.distance;
					}
				}

				// This distance from the world centre drives both checks below. Atmosphere means
				// being within baseRadius + 50, and water means WaterLevel is at least this
				// distance, treating water as a sphere.
				DistanceFromWorldCentre = (this.MyTransform.position - LastNearestWorld.MyTransform.position).magnitude;
				// Example: with baseRadius 100, a folk at distance 140 is inside the atmosphere
				// and one at 160 is outside. Events are queued only when the state changes.
				if (DistanceFromWorldCentre < LastNearestWorld.terrainDescription.baseRadius + 50) {
					if (InAtmosphere == false) {
						if (IsDriver) {
							PlayMakerFSM.BroadcastEvent ("Enter Atmosphere");
						}
						QueueEvent ("Enter Atmosphere");
						InAtmosphere = true;
					}
				} else if (InAtmosphere) {
					if (IsDriver) {
						PlayMakerFSM.BroadcastEvent ("Exit Atmosphere");
					}
					QueueEvent ("Exit Atmosphere");
					InAtmosphere = false;
				}

				// this is a SPHERICAL WATER WORLD!!!
				if (LastNearestWorld.MyWorldStatus.WaterLevel >= DistanceFromWorldCentre) {
					if (InWater == false) {
						if (IsDriver) {
							PlayMakerFSM.BroadcastEvent ("Enter Water");
						}
						QueueEvent ("Enter Water");
						InWater = true;
					}
				} else if (InWater) {
					if (IsDriver) {
						PlayMakerFSM.BroadcastEvent ("Exit Water");
					}
					QueueEvent ("Exit Water");
					InWater = false;
				}
			}
			// Rotating up by -90 degrees about Z gives the tangent: up (0,1,0) gives (1,0,0).
			LastPlanetTangent = Quaternion.Euler (0, 0, -90) * LastUpVector;
		}
	}



	public static List<Folk> MasterFolkList { get { return masterFolkList; } }
	public static List<Folk> MasterDriver { get { return masterDriver; } }

	/// <summary>
	/// Moves each folk out to its surface point plus GetNeededHeightFromTerrain, but only when that
	/// is farther from the centre, so no folk is ever pulled inward. Example: with the surface at
	/// radius 100 and height 1, a folk at 95 moves to 101 and one at 120 stays. After RemoveAt, i
	/// is decremented so the next entry is not skipped.
	/// </summary>
	public static void ForcePushAllFolkAbovePlanet (PlanetInstance pI)
	{
		for (int i = 0; i < masterFolkList.Count; i++) {
			if (masterFolkList [i] == null) {
				masterFolkList.RemoveAt (i);
				i--;
			} else {
				Vector3 folkPosition = masterFolkList [i].MyTransform.position;
				Vector3 planetCentre = pI.MyTransform.position;
				Vector3 nearestPositionOnWorld = pI.SampleSurfacePointWorld (folkPosition);
				Vector3 distanceVec = nearestPositionOnWorld - planetCentre;
				distanceVec += distanceVec.normalized * masterFolkList [i].GetNeededHeightFromTerrain ();
				if (distanceVec.magnitude > (folkPosition - planetCentre).magnitude) {
					masterFolkList [i].MyTransform.position = planetCentre + distanceVec;
				}
			}
		}
	}

	public static void ForcePushAllFolkAboveWorldSlice (WorldCell ws)
	{
		for (int i = 0; i < masterFolkList.Count; i++) {
			if (masterFolkList [i] == null) {
				masterFolkList.RemoveAt (i);
				i--;
			} else {
				Vector3 folkPosition = masterFolkList [i].MyTransform.position;
				Vector3 worldCentre = ws.MyWorldInstance.MyTransform.position;


				float startAngle = ws.GetStartAngle ();
				float endAngle = ws.GetEndAngle ();
				Vector3 distanceVec = folkPosition - worldCentre;
				// Uses the same signed-angle convention as LateUpdate. A folk is inside the slice
				// when its angular distance to both edges is no more than the slice width: with
				// start 10 and end 40 (width 30), angle 25 is inside (15, 15) and angle 50 is
				// outside (40).
				float folkAngle = Vector3.Angle (Vector3.up, distanceVec) * -Mathf.Sign (distanceVec.x);
				float wsMag = Mathf.Abs (Mathf.DeltaAngle (startAngle, endAngle));
				float mag1 = Mathf.Abs (Mathf.DeltaAngle (folkAngle, startAngle));
				float mag2 = Mathf.Abs (Mathf.DeltaAngle (folkAngle, endAngle));
				if (mag1 <= wsMag && mag2 <= wsMag) {
					Vector3 nearestPositionOnWorld = ws.MyWorldInstance.SampleSurfacePointWorld (folkPosition);
					Vector3 r = nearestPositionOnWorld - worldCentre;
					r += r.normalized * masterFolkList [i].GetNeededHeightFromTerrain ();
					if (r.magnitude > (folkPosition - worldCentre).magnitude) {
						masterFolkList [i].MyTransform.position = worldCentre + r;
					}
				}
			}
		}
	}
}
