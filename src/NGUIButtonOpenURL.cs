/*
 * Opens the configured url with Application.OpenURL when the button is clicked.
 */
using UnityEngine;


[RequireComponent(typeof(UIButton))]
public class NGUIButtonOpenURL : MonoBehaviour {

	
	public string url;
	
	void OnClick () {
		
		Application.OpenURL(url);

	}
	
}
