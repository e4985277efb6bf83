using UnityEngine;
using Vectrosity;

public class TiltVisualiserTest : MonoBehaviour 
{
		public Material material;
		VectorLine line; 
		Vector3[] linePoints = new Vector3[ 2 ];

		// Use this for initialization
		void Start () 
		{
				// Add a point at the begining
				linePoints[0] = Vector3.zero;
				//Add the vector adjusted by accelorometers ball position correction
				linePoints[1] = Vector3.one;

				// Vectrosity draws from the linePoints array, so changing linePoints[1] in Update
				// moves the line without rebuilding it.
				line = new VectorLine( "myLine", linePoints, material, 5.0f );
		}
		
		// Update is called once per frame
		void Update () 
		{
				// The line's end follows the raw accelerometer vector.
				linePoints[1] = Input.acceleration;

				line.Draw3D();
		}
}
