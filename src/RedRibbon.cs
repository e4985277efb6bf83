/*
 * A tag-game ribbon that rides on whichever Folk is "it", kept in step with the PlayMaker global
 * variable tagGameItFolk. It starts asleep with custom gravity off and turns gravity on at the
 * first collision after waking. It attaches to a touching Folk with IsUpForSomeTag while
 * available. Update drops it when the carrier's Control_Shake is set and otherwise follows the
 * global variable to any other folk.
 */
using UnityEngine;
using System.Collections; 
using HutongGames.PlayMaker; 

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class RedRibbon : MonoBehaviour 
{
	bool isAttached = false;
	Folk attachedFolk;
	CustoGravObject gravObj; 
	bool isAvailable = true; 
	
	void Start () 
	{
		gravObj = GetComponent<CustoGravObject>();
		gravObj.enabled = false;
		
		rigidbody.Sleep(); 
	}
	
	void OnCollisionEnter(Collision c)
	{
		if(!rigidbody.IsSleeping() && !gravObj.enabled)
		{
			gravObj.enabled = true; 
		}
		
		if(isAvailable)
		{
			if(c.gameObject != null)
			{
				Folk folkRef = c.gameObject.GetComponent<Folk>();
				
				if(folkRef != null && folkRef.IsUpForSomeTag)
				{
					AttachTo(folkRef);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isAttached && attachedFolk.Control_Shake)
		{
			Detach();
		}
		
		
		FsmGameObject tagGameItFolk = FsmVariables.GlobalVariables.GetFsmGameObject("tagGameItFolk");
		
		if(tagGameItFolk.Value != null)
		{
			Folk myFolk = tagGameItFolk.Value.GetComponent<Folk>(); 
			
			// AttachTo writes the same variable, so after an attach this comparison stays false
			// and the ribbon does not reattach every frame.
			if(myFolk != attachedFolk)
			{
				AttachTo(myFolk); 
			}
		}
	}
	
	void AttachTo(Folk f)
	{
		isAttached = true;
		attachedFolk = f;
		transform.parent = f.transform;
		transform.localScale = Vector3.one * 0.15f; 
		transform.localPosition = Vector3.up * 0.4f; 
		rigidbody.isKinematic = true;
		collider.enabled = false; 
		isAvailable = false; 
		
		
		
		FsmGameObject tagGameItFolk = FsmVariables.GlobalVariables.GetFsmGameObject("tagGameItFolk");
		
		if(tagGameItFolk != null)
		{
			tagGameItFolk.Value = f.gameObject; 
		}
	}

	void Detach()
	{
		isAttached = false;
		attachedFolk = null;
		transform.parent = null;
		transform.localScale = Vector3.one; 
		rigidbody.isKinematic = false;
		collider.enabled = true; 
		
		// Pushes the ribbon along the direction from the world origin to its position, adding 10
		// units per second of velocity at once regardless of mass.
		rigidbody.AddForce(transform.position.normalized * 10f, ForceMode.VelocityChange); 
		
		FsmGameObject tagGameItFolk = FsmVariables.GlobalVariables.GetFsmGameObject("tagGameItFolk");
		
		if(tagGameItFolk != null)
		{
			tagGameItFolk.Value = null; 
		}
		
		// Clearing the global variable stops Update from reattaching. The collider is back on at
		// once, but touches only reattach after about two seconds, when isAvailable returns.
		StartCoroutine(WaitThenEnableCollider()); 
	}

	IEnumerator WaitThenEnableCollider()
	{
		float timer = 0f; 
		
		while(timer < 2f)
		{
			timer += Time.deltaTime; 
			
			yield return null; 
		}
		
		isAvailable = true; 
	}
}
