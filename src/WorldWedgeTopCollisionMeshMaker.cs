/*
 * Builds a collision band along a world cell's surface. The traced outline is sampled every 0.75
 * units of arc, and each point becomes two vertices 5 units to either side along the slice axis,
 * making a ribbon 10 units wide. Normals come from the trace, no UVs are written, and vertices are
 * relative to the cell's RootPosition.
 */
using UnityEngine;


public class WorldWedgeTopCollisionMeshMaker:MeshMaker {


	const float sampleResolution = 0.75f;
	const float SliceDepth = 10f;
	public WorldInstance myWorldInstance;
	public WorldCell myWorldCell;
	
	public
	WorldWedgeTopCollisionMeshMaker(WorldInstance wi,WorldCell wc) {
		
		myWorldInstance = wi;
		myWorldCell = wc;
	
	}

	
	protected override void PrepMeshDataInternal () {
		
		
		
		float startAngle = myWorldCell.GetStartAngle ();
		float endAngle = myWorldCell.GetEndAngle ();
		float angle = Mathf.DeltaAngle (startAngle, endAngle);
		
		float circ = myWorldCell.MyWorldInstance.terrainDescription.baseRadius * 2 * Mathf.PI * (angle / 360f);
		
		
		// Coarser than the soil meshes: a 17.45-unit arc yields 23 samples, with angleStep 10/22 ≈
		// 0.45°.
		int numSamples = (int)(circ / sampleResolution);
		
		
	
		float angleStep = angle / (float)(numSamples - 1);
		
		Vector3[] vertsOutline,normsOutline;


		myWorldInstance.TracePlanet (startAngle, numSamples, angleStep, out vertsOutline,out normsOutline);

		
		
		
		
		int numVerts = (2*numSamples) ;
		
		int numTriangles =  3 * (numSamples - 1);
		
		
		Vertices = new Vector3[numVerts];
		Normals = new Vector3[numVerts];
		UVs1 = new Vector2[numVerts];
		UVs2 = new Vector2[numVerts];
		Triangles = new int[numTriangles * 3];
		
		
		
		
		
		float mult = 5f;
		
		Vector3 cellPosition = myWorldCell.RootPosition;
		// Vertices are placed at the outline plus and minus this offset, so the band is centred on
		// the surface.
		Vector3 depthOffset = -WorldInstance.SLICE_AXIS.normalized * mult;
		
		#region set up the vertices in the arrays
		for(int i=0;i<numSamples;i++) {
	
			int arrayIndex = (i*2);
		
			Vertices[arrayIndex] = vertsOutline[i]+depthOffset-cellPosition;
			Vertices[arrayIndex+1] = vertsOutline[i]-depthOffset-cellPosition;
			
			// Both vertices of a pair take the traced surface normal for that sample.
			Normals[arrayIndex] = normsOutline[i];
			
			Normals[arrayIndex+1] = normsOutline[i];
			
	
			
		}
		
		for(int i=0;i<numSamples-1;i++) {
			
			int il = (i*2);
			int ir = il+1;
			int ilPlus = ir+1;
			int irPlus = ilPlus+1;
		
		
			int baseIndex = i*2*3;

			// Each sample step forms a quad of two triangles between the pairs at 2i and 2i+2.
			Triangles[baseIndex+0]=il;
			Triangles[baseIndex+1]=ilPlus;
			Triangles[baseIndex+2]=ir;
			
			Triangles[baseIndex+3]=ir;
			Triangles[baseIndex+4]=ilPlus;
			Triangles[baseIndex+5]=irPlus;

				
		}

		#endregion
		
		
		
	}
	
	





	
}
