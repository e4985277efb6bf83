/*
 * Feeds pitch control to the FlyingDirectionMotor so the object steers toward a point bufferHeight
 * above the terrain, located at projectionForward ahead of it. This assist eases in only while the
 * mouse is still.
 */
using UnityEngine;

[RequireComponent (typeof (FlyingDirectionMotor))]
public class FlyingDirectionAutoPitchToTerrain : MonoBehaviour 
{
	
	private FlyingDirectionMotor motor;
	
	public float strength = 1.0f;
	
	public Vector3 projectionForward = new Vector3 (0, 0, 100);
	
	public float bufferHeight = 20.0f;
	
	private Terrain theTerrain;
	
	private Transform myTransform;
	
	private float strengthEnabler = 0.0f;
	private float strengthReturnSpeed = 0.1f;
	
	void Start () 
	{
		myTransform = transform;
		motor = GetComponent<FlyingDirectionMotor>();
		theTerrain = FindObjectOfType(typeof(Terrain)) as Terrain;
				
		if (!theTerrain)
		{
			Debug.LogWarning(gameObject.name + ": No terrain found. Will disable self.");
			enabled = false;
			return;
		}
	}
	
	void Update () 
	{
		Vector3 projectedPos = myTransform.TransformPoint(projectionForward);
		projectedPos.y = bufferHeight + theTerrain.SampleHeight(projectedPos);
		
		// The target's local y is positive when the target lies along this object's up axis. It is
		// scaled by strength and the enabler, then negated and sent as x control.
		Vector3 posRelativeToMe = myTransform.InverseTransformPoint(projectedPos);
		
		if (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0)
		{
			// Any mouse movement cuts the assist to zero. While the mouse is idle, each frame
			// closes 0.1 times deltaTime of the remaining gap to 1.
			strengthEnabler = Mathf.Lerp (strengthEnabler, 1, strengthReturnSpeed * Time.deltaTime);
		}
		else
		{
			strengthEnabler = 0;
		}
		
		float control = posRelativeToMe.y * strength * strengthEnabler;
		
		motor.AddControl(new Vector3(-control, 0, 0));
	
	}
}
