/*
 * A hidden flower that ShowFlower reveals along with its collider. Each Evolve call tints it and
 * raises its stage, and the object named "Shu Folk" picks it on touch after at least one Evolve.
 */
using UnityEngine;

public class SoundPondFlower : MonoBehaviour 
{
	public tk2dSprite sprite;
	
	public bool seedsTaken;
	
	private int evolutionLevel;
	
	void Start () 
	{
		evolutionLevel = 0;
		sprite.renderer.enabled = false;	
	}
	
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.name == "Shu Folk" && evolutionLevel > 0)
		{
			ResetFlower();
			// Set after ResetFlower, which clears it, so the pick stays recorded until the next
			// reset.
			seedsTaken = true;
		}
	}
	
	public void ShowFlower()
	{
		sprite.renderer.enabled = true;
		collider.enabled = true;
	}
	
	void HideFlower()
	{
		sprite.renderer.enabled = false;	
		collider.enabled = false;
	}
	
	public void Evolve(Color c)
	{
		evolutionLevel++;
		sprite.color = c;
	}
	
	public void ResetFlower()
	{
		sprite.color = Color.white;
		evolutionLevel = 0;
		seedsTaken = false;
		HideFlower();
	}
}
