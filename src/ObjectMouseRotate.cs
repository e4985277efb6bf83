using UnityEngine;
 
/// <summary>
/// Needs a Rigidbody on this same object, because the rigidbody property is used for torque and for
/// stopping the spin.
/// </summary>
public class ObjectMouseRotate : MonoBehaviour
{
	// This is used to store the transform of the object you intend to rotate 
	//.i.e., the one set initially if none / null.
	public Transform targetTransform;
	
	// This enables or disables the mouse rotate functionality of the rotator.
	public bool mouseEnabled;
    public Quaternion defaultRotation = Quaternion.Euler(0f,0f,0f);
 
	// Used to store the previous mouse position for comparison and accurate rotation calculations.
    float mouseXPrev = 0f;
    float mouseYPrev = 0f;
    float xRotTorque = 0f;
    float yRotTorque = 0f;
    
    // The rotation multiplier provides the user with the capability of inceasing or deceasing the speed of rotation based on
    // any mouse delta.
    public float rotationMultiplier = 930f;
    
    //Start is called when the script is first run
    void Start()
    {
        if(targetTransform == null) {
            targetTransform = transform;
        }

        // The target snaps to defaultRotation at start.
        targetTransform.rotation = defaultRotation;
    }
 
    void FixedUpdate()
    {
        // Torque is applied in FixedUpdate to match the physics step. Vertical drag becomes x-axis
        // torque, and horizontal drag becomes negative y-axis torque.
        rigidbody.AddTorque(yRotTorque, -xRotTorque, 0f);
    }
 
	void LateUpdate() {
		
		if(!mouseEnabled) {
			// A factor of 3 times deltaTime eases back, covering about 5% of the remaining angle
			// per frame at 60 fps. The existing spin is stopped as well.
			targetTransform.rotation = Quaternion.Slerp(targetTransform.rotation, defaultRotation, 3f * Time.deltaTime);
            xRotTorque = 0f;
            yRotTorque = 0f;
			rigidbody.angularVelocity = Vector3.zero;
		} else {
			if(Input.GetMouseButtonDown(0)) //If the left mouse button is clicked, set X and Y according to the current mouse position
			{
			    // The press frame only records the start point, so no torque is made on it.
			    mouseXPrev = Input.mousePosition.x;
			    mouseYPrev = Input.mousePosition.y;
			}
			else if(Input.GetMouseButton(0)) //If mouse button is held down
			{	
				//Calculate how far the mouse moved since the last mouse position (ie this frame)
			    float deltaX = Input.mousePosition.x - mouseXPrev;
			    float deltaY = Input.mousePosition.y - mouseYPrev;
			    // Scaled by screen size, so the same fraction of the screen gives the same torque
			    // at any resolution. For example, a 96 px drag on a 1920 px wide screen with a
			    // multiplier of 930 gives 46.5.
			    xRotTorque = rotationMultiplier * deltaX / Screen.width;
			    yRotTorque = rotationMultiplier * deltaY / Screen.height; 
			    
			    mouseXPrev = Input.mousePosition.x;
			    mouseYPrev = Input.mousePosition.y;
			}
			else
			{
                // Releasing the button stops new torque, but any spin already built up continues.
                xRotTorque = 0f;
                yRotTorque = 0f;
			}
		}
    }
   
    //Make sure the given angle is within the min and maximum bounds, else clamp
    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by 360 only once, then clamps. For example, -370 becomes -10 and is then clamped
        // to [min, max].
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }
}
