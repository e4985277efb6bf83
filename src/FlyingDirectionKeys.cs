/*
 * Turns left and right key presses into y-axis control on the FlyingDirectionMotor, with a
 * strength that ramps up while a key is held.
 */
using UnityEngine;

[RequireComponent(typeof(FlyingDirectionMotor))]
public class FlyingDirectionKeys : MonoBehaviour 
{
	public KeyCode leftKey = KeyCode.LeftArrow;
	public KeyCode rightKey = KeyCode.RightArrow;
	
	public float amountStart = 0.2f;
	public float amountMax = 1.0f;
	public float amountIncreaseRate = 0.5f;
	
	private float currentAmount = 0;
	
	private FlyingDirectionMotor motor;
	
	void Start () 
	{
		motor = GetComponent<FlyingDirectionMotor>();
		
		currentAmount = amountStart;
	}
	
	void Update () 
	{
		float axisValue = 0;
		
		if (Input.GetKey (leftKey))
		{
			axisValue -= currentAmount;
		}
		
		if (Input.GetKey(rightKey))
		{
			axisValue += currentAmount;
		}
		
		// Holding both keys cancels to zero and resets the ramp. With the defaults, one second
		// held raises 0.2 to 0.7, and the value caps at 1.0 after 1.6 seconds.
		if (axisValue != 0)
		{ 
			currentAmount += amountIncreaseRate * Time.deltaTime;
			currentAmount = Mathf.Min (currentAmount, amountMax);
		}
		else
		{
			currentAmount = amountStart;
		}
		
		motor.AddControl(new Vector3(0, axisValue, 0));
	}
}
