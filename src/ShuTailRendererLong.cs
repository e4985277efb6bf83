/*
 * Draws the tail as a smooth Vectrosity line through five anchor objects, refitting the spline to
 * their current positions after each frame's movement and drawing it in 3D.
 */
using UnityEngine;
using Vectrosity;

public class ShuTailRendererLong : MonoBehaviour
{

	public GameObject tailAnchor;
	public GameObject tail1;
	public GameObject tail2;
	public GameObject tail3;
	public GameObject tailEnd;
	public Material material;

	Transform tAnchor;
	Transform t1;
	Transform t2;
	Transform t3;
	Transform tEnd;

	public int segments = 50;

	public float tailThickness = 6;

	Vector3[] linePoints = new Vector3[5];

	VectorLine theTail;

	void Start ()
	{
		tAnchor = tailAnchor.transform;
		t1 = tail1.transform;
		t2 = tail2.transform;
		t3 = tail3.transform;
		tEnd = tailEnd.transform;
	
		linePoints [0] = tAnchor.position;
		linePoints [1] = t1.position;
		linePoints [2] = t2.position;
		linePoints [3] = t3.position;
		linePoints [4] = tEnd.position;

		// The spline is sampled into segments + 1 points, so the line buffer needs one more point
		// than the segment count.
		theTail = new VectorLine ("Tail",
			new Vector3[segments + 1],
			material,
			tailThickness,
			LineType.Continuous);

		theTail.MakeSpline (linePoints, segments);
	}

	/// <summary>
	/// Running in LateUpdate means the anchors have already moved this frame when the curve is
	/// rebuilt.
	/// </summary>
	void LateUpdate ()
	{
		linePoints [0] = tAnchor.position;
		linePoints [1] = t1.position;
		linePoints [2] = t2.position;
		linePoints [3] = t3.position;
		linePoints [4] = tEnd.position;
		theTail.MakeSpline (linePoints, segments);
	
		theTail.Draw3D ();
	}
}
