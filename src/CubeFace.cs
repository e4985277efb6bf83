/*
 * Builds one face of a cube-sphere planet mesh. The constructor spreads a (divisions+1)-square
 * grid over the cube face at z = -1, rotates it onto the requested face and projects each point
 * onto the PlanetInstance's noisy surface, filling parallel vertex, normal and UV arrays.
 * GetTriangles turns that grid into triangle-strip indices, and DrawGizmos draws the stored data
 * in world space through the planet's transform.
 */
using UnityEngine;

public class CubeFace : MeshSource {

	private Vector3[] verts;
	private Vector2[] UVs;
	private Vector3[] norms;

	private PlanetInstance planetInstance;
	private int divisions;
	
	public CubeFace(CubeFaceType type, PlanetInstance sphereMaker, int divisions)
	{
		this.divisions = divisions;
		planetInstance = sphereMaker;
		
		//create rotation which gives correct scope.
		Quaternion rotationToViewFace = Quaternion.identity;
		// Each case turns the z = -1 face onto its own side of the cube; Zpos keeps the identity.
		switch(type)
		{
		case CubeFaceType.Zpos:
			rotationToViewFace = Quaternion.Euler(0, 0, 0);
			break;
		case CubeFaceType.Zneg:
			rotationToViewFace = Quaternion.Euler(0, 180, 0);
			break;
		case CubeFaceType.Xpos:
			rotationToViewFace = Quaternion.Euler(0, 90, 0);
			break;
		case CubeFaceType.Xneg:
			rotationToViewFace = Quaternion.Euler(0, -90, 0);
			break;
		case CubeFaceType.Ypos:
			rotationToViewFace = Quaternion.Euler(-90, 0, 0);
			break;
		case CubeFaceType.Yneg:
			rotationToViewFace = Quaternion.Euler(90, 0, 0);
			break;
		}
		
		int arraySize = (divisions + 1) * (divisions + 1);
		verts = new Vector3[arraySize];
		UVs = new Vector2[arraySize];
		norms = new Vector3[arraySize];
		for(int x = 0; x<=divisions; x++)
		{
			for(int y = 0; y<=divisions; y++)
			{
				// Rows run along x and columns along y, so with divisions = 2 the point x=1, y=2
				// sits at index 2 + 1*3 = 5; the fractions need divisions of at least 1.
				int index = y + x * (divisions + 1);
				Vector3 pt = rotationToViewFace * new Vector3(Mathf.Lerp(-1, 1, (float)y / (float)divisions),
			                                      Mathf.Lerp(-1, 1, (float)x / (float)divisions),
			                                      -1);
				// The sampler normalizes pt, so only its direction counts and the flat grid
				// becomes a patch of the sphere.
				verts[index] = sphereMaker.SampleSurfacePointLocal(pt);
				norms[index] = sphereMaker.SampleNormalForLocalPoint(pt, 0.3f);
				UVs[index] = new Vector2((float)y / (float)divisions, (float)x / (float)divisions);
			}
		}
	}

	#region Overrides
	public override void DrawGizmos()
	{
		//draw verts
		if(verts == null)
		{
			return;
		}
		Gizmos.color = Color.yellow;
		for(int i=0; i<verts.Length-1; i++)
		{
			Gizmos.DrawLine(planetInstance.MyTransform.TransformPoint(verts[i]), planetInstance.MyTransform.TransformPoint(verts[i+1]));
		}
		//draw norms
		Gizmos.color = Color.blue;
		for(int i=0; i<verts.Length; i++)
		{
			Gizmos.DrawLine(planetInstance.MyTransform.TransformPoint(verts[i]), planetInstance.MyTransform.TransformPoint(verts[i]+norms[i]*0.5f));
		}
	}
	
	public override int[] GetTriangles()
	{
		const int START_INDEX = 0;
		int index = START_INDEX;
		// Every vertex appears once, inner rows twice, plus one repeat at each row switch:
		// divisions = 2 gives 9 + 3 + 1 = 13 and the strip 0,3,1,4,2,5,5,5,8,4,7,3,6, where the
		// repeated 5 makes degenerate turning triangles.
		int arraySize = verts.Length + (divisions+1)*(divisions-1) + divisions - 1;
		int[] tris = new int[arraySize];
		int visitedCount = 0;
		bool reversed = true;
		while(visitedCount != arraySize)
		{
			if(visitedCount != 0)
			{
				tris[visitedCount] = index;
				visitedCount++;
			}
			tris[visitedCount] = index;
			visitedCount++;
			for(int i=0; i<divisions; i++)
			{
				index += (divisions + 1);
				tris[visitedCount] = index;
				visitedCount++;
				// Odd passes step back one column less and even passes one column more, so the
				// strip zig-zags forward along one row of quads and backward along the next.
				index += (reversed ? -(divisions) : -(divisions+2));
				tris[visitedCount] = index;
				visitedCount++;
			}
			index += (divisions + 1);
			tris[visitedCount] = index;
			visitedCount++;
			reversed = !reversed;
		}
		return tris;
	}
	
	public override Vector2[] GetUVs()
	{
		return UVs;
	}
	
	public override Vector2[] GetUVs2()
	{
		return UVs;
	}
	
	public override Vector3[] GetNorms()
	{
		return norms;
	}
	
	public override Vector3[] GetVerticies()
	{
		return verts;
	}
	#endregion
}
