/*
 * Each frame, while the dot product of this object's up vector and the TurtleFolk's LastUpVector
 * is below 1 - offAxisBuffer (0.95 by default), turns the object about its local z axis at
 * rotationSpeed degrees per second.
 */
using UnityEngine;

public class KeepRelicUpright : MonoBehaviour 
{
	public float rotationSpeed = 10f;
	public float offAxisBuffer = 0.05f;
	
	private Transform t;
	private float dot;
	private TurtleFolk myFolk; 
	
	void Start () 
	{
		myFolk = GetComponent<TurtleFolk>();
		
		t = transform;
	}
	
	void Update () 
	{
		dot = Vector3.Dot(t.up, myFolk.LastUpVector);
		
		if(dot < (1f - offAxisBuffer))
		{
			t.Rotate(Vector3.forward * this.rotationSpeed * Time.deltaTime, Space.Self);
		}
		
		
	}
}
