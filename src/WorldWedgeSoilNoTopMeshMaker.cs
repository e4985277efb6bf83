/*
 * Builds the soil strip of a world cell's wedge. Each sample along the surface gets a top vertex
 * on the traced planet outline and a bottom vertex TopsoilDepth inward, both offset along the
 * slice axis and made relative to the cell's RootPosition. Consecutive pairs form quads of two
 * triangles. UVs1 holds the sample index in x and 0 for bottom or 1 for top in y, while UVs2 holds
 * a wetness ramp and the fraction along the cell.
 */
using UnityEngine;


public class WorldWedgeSoilNoTopMeshMaker:MeshMaker {


	/// <summary>
	/// Arc length per sample along the surface; it sets how many vertex pairs the strip gets.
	/// </summary>
	const float sampleResolution = 0.25f;
	
	const float SliceDepth = 220f;

	public WorldInstance myWorldInstance;
	public WorldCell myWorldCell;
	public float TopsoilDepth=5f;
	
	public
	WorldWedgeSoilNoTopMeshMaker(WorldInstance wi,WorldCell wc) {
		
		myWorldInstance = wi;
		myWorldCell = wc;
	
	}

	
	protected override void PrepMeshDataInternal () {
		
		
		
		float startAngle = myWorldCell.GetStartAngle ();
		float endAngle = myWorldCell.GetEndAngle ();
		float angle = Mathf.DeltaAngle (startAngle, endAngle);
		
		float circ = myWorldCell.MyWorldInstance.terrainDescription.baseRadius * 2 * Mathf.PI * (angle / 360f);
		
		
		// With a base radius of 100 and a 10° span, the arc is about 17.45, giving 69 samples.
		// DeltaAngle measures the span the short way round.
		int numSamples = (int)(circ / sampleResolution);
		
		
		//Calculate the drop off data for dry areas:
		//1. Grab the index for this cells neighbors.
		
		float[] wetnessModifier = new float[numSamples];
		
		
		int prevIndex= myWorldCell.MyWorldInstance.WrapCellIndex(myWorldCell.CellIndex-1);
		int nextIndex =myWorldCell.MyWorldInstance.WrapCellIndex(myWorldCell.CellIndex+1);

		
		
		// 1 marks a cell below water level, 0 a dry one; neighbours are averaged with this cell so
		// shared edges agree.
		float prevVal = (myWorldCell.PrevCell.CellHeight<myWorldCell.MyWorldInstance.terrainDescription.waterLevel)?1:0;
		float thisVal = (myWorldCell.CellHeight<myWorldCell.MyWorldInstance.terrainDescription.waterLevel)?1:0;
		float nextVal = (myWorldCell.NextCell.CellHeight<myWorldCell.MyWorldInstance.terrainDescription.waterLevel)?1:0;
		
		
		
		prevVal = (prevVal+thisVal)*.5f;
		nextVal = (nextVal+thisVal)*.5f;
		
		
		for(int i=0;i<=numSamples/2;i++) {
			
			wetnessModifier[i] = Mathf.Lerp(prevVal,thisVal,Mathf.InverseLerp(0,numSamples/2,i));
			
		}
		
		// The second half starts at numSamples/2 + 1 and ramps from this cell's value to the
		// next-edge value at the last sample.
		for(int i=numSamples/2+1;i<numSamples;i++) {
			
			wetnessModifier[i] = Mathf.Lerp(thisVal,nextVal,Mathf.InverseLerp(numSamples/2+1,numSamples-1,i));
			
		}

		
		
		
		float angleStep = angle / (float)(numSamples - 1);
		
		Vector3[] vertsOutline,normsOutline;


		myWorldInstance.TracePlanet (startAngle, numSamples, angleStep, out vertsOutline,out normsOutline);
		
		
		float[] flatnessDists;
		
		myWorldInstance.CalcFlatnessValues (startAngle, numSamples, angleStep, out flatnessDists);
		
		
		Vector3[] bottomOutline= new Vector3[vertsOutline.Length];
		
		
		// Each outline point is pulled TopsoilDepth toward the origin along its own direction,
		// forming the bottom edge.
		for(int i=0;i<vertsOutline.Length;i++) {
			
			bottomOutline[i] = vertsOutline[i]-(vertsOutline[i].normalized*TopsoilDepth);
			
		}
		
		float[] bottomLengths = MathHelpers.TallyRealDistances(bottomOutline);
		float[] topLengths = MathHelpers.TallyRealDistances(vertsOutline);
		
		Vector2[] bottomXY=new Vector2[bottomLengths.Length];
		
		Vector2[] topXY=new Vector2[topLengths.Length];
		
		float bottomTally = 0;
		float topTally= 0;
		// x counts samples 0, 1, 2… rather than tallied distances, and y is 0 on the bottom row
		// and 1 on the top.
		for(int i=0;i<bottomLengths.Length;i++) {
			
			bottomXY[i] = new Vector2(bottomTally,0);
			
			topXY[i] = new Vector2(topTally,1);
			
			
			bottomTally+=1f;
			topTally+=1f;
			
			
		}
		
		
		
		// Two vertices per sample plus one: 69 samples give 139 vertices and 136 triangles.
		int numVerts = (2*numSamples) + 1;
		
		int numTriangles =  2 * (numSamples - 1);
		
		
		Vertices = new Vector3[numVerts];
		Normals = new Vector3[numVerts];
		UVs1 = new Vector2[numVerts];
		UVs2 = new Vector2[numVerts];
		Triangles = new int[numTriangles * 3];





		
		
		
		
		float sliceDepth = 110f;
		
		// Subtracting the root position makes every vertex local to the cell's root.
		Vector3 cellPosition = myWorldCell.RootPosition;
		Vector3 depthOffset = -WorldInstance.SLICE_AXIS.normalized * sliceDepth;
		// Set before the loop, so the loop copies it to every vertex, index 0 included.
		Normals[0] = depthOffset.normalized;

		#region set up the vertices in the arrays
		for(int i=0;i<numSamples;i++) {
			
			
			// Sample i owns the bottom vertex at 2i and the top vertex at 2i+1.
			int arrayIndex = (i*2);
			
			
			Vertices[arrayIndex] = bottomOutline[i]+depthOffset-cellPosition;
			Vertices[arrayIndex+1] = vertsOutline[i]+depthOffset-cellPosition;
		
			// Every vertex shares one normal, along the depth offset, as in the fill mesh.
			Normals[arrayIndex] = Normals[0];
			Normals[arrayIndex+1] = Normals[0];
			
			UVs1[arrayIndex] = bottomXY[i];
			UVs1[arrayIndex+1] = topXY[i];
		
			// Top and bottom share the wetness value and along-cell fraction; a sample 34 of 69
			// has y = 0.5.
			UVs2[arrayIndex] = new Vector2(wetnessModifier[i],i/(numSamples-1f));
			UVs2[arrayIndex+1] = new Vector2(wetnessModifier[i],i/(numSamples-1f));
			
		}
		
		for(int i=0;i<numSamples-1;i++) {
			
			int il = (i*2);
			int ir = il+1;
			int ilPlus = ir+1;
			int irPlus = ilPlus+1;
		
			int baseIndex = i*2*3;

			// For samples i and i+1, the quad is bottom i, bottom i+1, top i, then top i, bottom
			// i+1, top i+1, so both triangles share one winding.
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
