using UnityEngine;

/// <summary>
/// Turns the body by the steering that the direction scripts add during the frame: x pitches and y
/// yaws, each clamped to -1..1 and turning at turnRate degrees per second at full control.
/// </summary>
public class FlyingDirectionMotor : MonoBehaviour 
{
	public float turnRate = 90.0f;
	
	private Vector3 control = Vector3.zero;
	
	public void AddControl(Vector3 control)
	{
		this.control += control;
	}
	
	/// <summary>
	/// Runs after every Update, so all the steering of this frame is summed before it is applied.
	/// </summary>
	void LateUpdate () 
	{
		float pitch = Mathf.Clamp(control.x, -1, 1);
		float yaw = Mathf.Clamp(control.y, -1, 1);
		
		transform.Rotate(new Vector3(pitch, yaw, 0) * turnRate * Time.deltaTime, Space.Self);
		
		control = Vector3.zero;
	}
}
