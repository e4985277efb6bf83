/*
 * Draws an on-screen slider for the planet definition's base radius and keeps an orthographic
 * editing camera fitted to it. The camera is created on the first OnGUI call and refitted whenever
 * the slider moves the radius.
 */
using UnityEngine;

public class PlanetEditingUI : MonoBehaviour {
	
	public PlanetInstance planetInstance;
	public leaves.PlanetDefinition planetDefinition;
	private Camera editingCamera;

	void OnGUI () {
		bool changeToDef = false;
		bool changeToScale = false;
		
		if(planetInstance == null)
		{
			throw new System.Exception("Cannot use planet editing UI without a planet instance. Please create one and assign it to this editor.");
		}
		
		if(editingCamera == null)
		{
			GameObject subject = new GameObject("Editing Camera");
			subject.transform.parent = transform.parent;
			editingCamera = subject.AddComponent<Camera>();
			ConfigEditingCamera();
		}
		
		GUI.Label(new Rect(5, Screen.height-200, 70, 20), "base radius:");
		float currentValue = planetDefinition.baseRadius;
		// The slider is limited to radii from 1 to 100.
		float newValue = GUI.HorizontalSlider(new Rect(5, Screen.height - 175, 160, 20), currentValue, 1, 100);
		if(newValue != currentValue)
		{
			planetDefinition.baseRadius = newValue;
			changeToDef = true;
		}
		
		if(changeToDef || changeToScale)
		{
			ConfigEditingCamera();
		}
	}
	
	private void ConfigEditingCamera()
	{
		editingCamera.orthographic = true;
		editingCamera.orthographicSize = planetDefinition.baseRadius;
		// The camera sits two radii behind the planet along -z and its orthographic size equals
		// the radius, so the whole disc fits in view.
		editingCamera.transform.localPosition = planetInstance.MyTransform.position + Vector3.back*planetDefinition.baseRadius*2;
	}
}
