/*
 * Drives two shader parameters on a quill mesh from the motion of the Shu's rigidbody. Init must
 * run first, since Update does nothing until it has the rigidbody, the mesh instantiator and the
 * Shu. Each frame the spin rate and its change are turned into a clamped twist target, which a
 * damped spring follows. A local-space force built from the body's velocity and the Shu's up
 * vector is eased toward its target. The material is fetched from the renderer once the mesh
 * exists, and values are written to it from the next frame on.
 */
using UnityEngine;

public class QuillManager : MonoBehaviour 
{
	#region private members 	
	// --------------------------------------------------
	// Name	
	// --------------------------------------------------
	private const float TWIST_BALANCE_POINT = 0.7f;
	
	
	// --------------------------------------------------
	// My components
	// --------------------------------------------------
	private MeshInstantiator quillInstance;
	private Rigidbody myRigidBody;		// use this for applying velocity
	private Material quillMaterial;
	
	// --------------------------------------------------
	// Behaviours
	// --------------------------------------------------
	public float maxRotRateForTwist = 15.0f;
	public float twistTargetSpeedMult = 20.0f;
	public float twistAccel = 2.0f;
	public float linForceMult = 0.1f;
	public float linForceRateSomething = 5.0f;
	
	/// <summary>
	/// Stays false until Init, so Update never touches the unassigned links.
	/// </summary>
	private bool inited = false;
	
	// --------------------------------------------------
	// Downward links
	// --------------------------------------------------
	private Shu myShu = null;
	
	// --------------------------------------------------
	// Internal state
	// --------------------------------------------------
	private Vector3 currentLinVel = new Vector3();
	private Vector3 currentScaleVel = new Vector3();
	
	private float lastRotSpeed = 0.0f;
	private float twistVel = 0.0f;
	private float twistCurrent = 0.0f;
	
	private Vector3 currentForce = new Vector3();
	
	private Transform myTransform;
	
	private float currentAngularVel = 0.0f;
	private float currentTorque = 0.0f;
	
	#endregion
	
	#region public methods
	public void Init(Rigidbody rb, MeshInstantiator quillInstance, Shu myShu)
	{
		this.myRigidBody = rb;
		this.quillInstance = quillInstance;
		this.myShu = myShu;
		myTransform = transform;
		inited = true;
	}	
	#endregion
	
	#region monobehaviour methods
	void Update () 
	{
		if(!inited) return;
		
		// --------------------------------------------------
		// Torque and angular velocity
		// --------------------------------------------------
		currentAngularVel = myRigidBody.angularVelocity.z;
		// Finite difference of the z angular velocity per second. A zero deltaTime, as when
		// paused, gives 0 instead of a division by zero.
		currentTorque = Time.deltaTime > 0 ? (currentAngularVel - lastRotSpeed) / Time.deltaTime : 0;
		lastRotSpeed = currentAngularVel;
		
		// --------------------------------------------------
		// Twist base
		// --------------------------------------------------
		float tarTwistBase = -Mathf.Clamp(
				(currentAngularVel + currentTorque) / maxRotRateForTwist, // just roughly this case is between -1..1
				-TWIST_BALANCE_POINT,
				TWIST_BALANCE_POINT);
		
		// Example: angular velocity 7.5, torque 0, max 15 gives 0.5 and a target of -0.5. From
		// twistCurrent 0 with multiplier 20 the target speed is -10.
		float velTarget = (tarTwistBase - twistCurrent) * twistTargetSpeedMult;
		
		// twistVel eases toward velTarget at rate twistAccel, and twistCurrent integrates it,
		// which makes a damped spring toward tarTwistBase.
		twistVel += Time.deltaTime * twistAccel * (velTarget - twistVel);
		twistCurrent += Time.deltaTime * twistVel;
		
		// --------------------------------------------------
		// Linear force
		// --------------------------------------------------
		Vector3 targetLinForceWorld = -myRigidBody.velocity * linForceMult;
		// Needs the Shu passed to Init, because its LastUpVector is read every frame.
		targetLinForceWorld += -myShu.LastUpVector * linForceMult;
		
		// Converted to the quill's local space so the shader's x and y follow the quill's
		// orientation.
		Vector3 targetLinForce = myTransform.InverseTransformDirection(targetLinForceWorld);
		// Vector3.Slerp clamps its factor to 1, so a long frame snaps straight to the target.
		currentForce = Vector3.Slerp(currentForce, targetLinForce, Time.deltaTime * linForceRateSomething);
		
		// Update material
		if(quillMaterial != null)
		{
			quillMaterial.SetFloat("_TwistBase", twistCurrent);
			quillMaterial.SetVector("_LinearForce", new Vector4(currentForce.x, currentForce.y, 0, 0));
		}
		else if(quillInstance.IsInstantiated)
		{
			// Renderer.material gives this renderer its own material instance, so other quills are
			// not changed.
			quillMaterial = quillInstance.InstanceRenderer.material;
		}
	}
	#endregion
}
