/*
 * Swings two gravity multipliers back and forth, with currentT ping-ponging between 0 and 1 every
 * waggleTime seconds, to make the tail waggle.
 */
using UnityEngine;

public class WaggleTail : MonoBehaviour
{
	public CustoGravObject tailJoint;
	public CustoGravObject tailEnd;
	bool increase;
	float currentT;
	public float max = 0.5f;
	public float min = -0.5f;
	public float waggleTime = 1;
	
	void Start(){
		currentT = 0;
		increase = true;
	}
	
	
	void Update () {
	   if(increase){
			currentT += Time.deltaTime/waggleTime;
			if(currentT >= 1){
				currentT = 1;
				increase = false;
			}
		} else {
			currentT -= Time.deltaTime/waggleTime;
				if(currentT <= 0){
					currentT = 0;
					increase = true;
				}
		}
		if(tailJoint != null){
			// With the default limits, the joint ranges from -0.075 to 0.675, a narrower,
			// upward-shifted version of the tip's -0.5 to 0.5 range.
			tailJoint.gravMultiplier = 0.75f * Mathf.Lerp(min, max, currentT) + 0.3f;
		}
		if(tailEnd != null){
			tailEnd.gravMultiplier = Mathf.Lerp(min, max, currentT);
		}
	}
}
