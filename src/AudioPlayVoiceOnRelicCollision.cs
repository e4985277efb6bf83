/*
 * When an object named "Shu Folk" hits this one, sends "Play High Speed" to this object's
 * PlayMaker FSM if this rigidbody's speed exceeds highSpeedCollisionVelocity, otherwise "Play
 * Normal".
 */
using UnityEngine;

public class AudioPlayVoiceOnRelicCollision : MonoBehaviour 
{
	private PlayMakerFSM fsm; 
	
	void Start () 
	{
		fsm = GetComponent<PlayMakerFSM>(); 
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.name == "Shu Folk")
		{
			if(fsm != null)
			{
				
				if(rigidbody.velocity.magnitude > highSpeedCollisionVelocity)
				{
					fsm.SendEvent("Play High Speed"); 
				}
				else
				{
					fsm.SendEvent("Play Normal"); 
				}
			}
		}
	}
	
	public float highSpeedCollisionVelocity = 10f; 
}
