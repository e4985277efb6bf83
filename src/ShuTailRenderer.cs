/*
 * Draws the tail as a Vectrosity spline through three transforms. Init makes a tinted copy of the
 * material, registers it with TimeOfDayColouriser and builds a line of segments+1 points.
 * LateUpdate refreshes the three control points every frame and redraws the line whenever a main
 * camera exists.
 */
using UnityEngine;
using Vectrosity;

public class ShuTailRenderer : MonoBehaviour {

	public int segments = 10;

	public GameObject tailAnchor;

	public GameObject tail1;

	public GameObject tail2;
	
	public Material tailMaterial;
	
	private Material tailMaterialInstance;
	
	private Transform tAnchor;

	private Transform t1;

	private Transform t2;

	private Vector3[] linePoints = new Vector3[3];

	private VectorLine theTail;
	
	public void Init (Color colour, float thickness) {
		tailMaterialInstance = new Material(tailMaterial);
		TimeOfDayColouriser.staticTintMaterials.Add(tailMaterialInstance);
		tailMaterialInstance.SetColor("_Colour", colour);
		
		tAnchor = tailAnchor.transform;
		t1 = tail1.transform;
		t2 = tail2.transform;
		
		linePoints[0] = tAnchor.position;
		linePoints[1] = t1.position;
		linePoints[2] = t2.position;
		
		// Thickness scales with screen height: a thickness of 2 on a 720-pixel screen gives 2 ×
		// 720 / 100 = 14.4.
		float thicknessLineScale = thickness * Screen.height / 100;
		
		theTail = new VectorLine("Tail", new Vector3[segments + 1], tailMaterialInstance, thicknessLineScale, LineType.Continuous, Joins.Fill);
		theTail.MakeSpline(linePoints, segments);
		theTail.layer = gameObject.layer;
	}
	
	void LateUpdate () {
		linePoints[0] = tAnchor.position;
		linePoints[1] = t1.position;
		linePoints[2] = t2.position;

		if (Camera.main != null) {
			theTail.MakeSpline(linePoints, segments);
			theTail.Draw3D();
		}
	}
}
