/*
 * Builds a flat triangle-fan mesh that fills a world cell's wedge below the soil layer. It uses
 * one hub vertex offset along the slice axis and a rim of points traced on the planet surface,
 * pulled TopsoilDepth toward the origin. Each rim vertex carries a wetness value in UVs2.x, ramped
 * from the neighbouring cells' water state to this cell's, and its fraction along the cell in
 * UVs2.y. PrepMeshDataInternal fills the Vertices, Normals, UV and Triangles arrays.
 */
using UnityEngine;


public class WorldWedgeSoilNoTopFillBitMeshMaker:MeshMaker {


	/// <summary>
	/// Arc length per sample; a smaller value gives more rim vertices.
	/// </summary>
	const float sampleResolution = 0.25f;
	
	const float SliceDepth = 220f;

	public WorldInstance myWorldInstance;
	public WorldCell myWorldCell;
	public float TopsoilDepth=5f;
	
	public
	WorldWedgeSoilNoTopFillBitMeshMaker(WorldInstance wi,WorldCell wc) {
		
		myWorldInstance = wi;
		myWorldCell = wc;
	
	}

	
	protected override void PrepMeshDataInternal () {
		
		
		
		float startAngle = myWorldCell.GetStartAngle ();
		float endAngle = myWorldCell.GetEndAngle ();
		float angle = Mathf.DeltaAngle (startAngle, endAngle);
		
		// Arc length at the base radius: a radius of 100 and a 10° span give 100 × 2π × 10/360 ≈
		// 17.45, so numSamples is 69. DeltaAngle takes the shortest signed difference, so the span
		// is measured the short way round.
		float circ = myWorldCell.MyWorldInstance.terrainDescription.baseRadius * 2 * Mathf.PI * (angle / 360f);
		
		
		int numSamples = (int)(circ / sampleResolution);
		
		
		//Calculate the drop off data for dry areas:
		//1. Grab the index for this cells neighbors.
		
		float[] wetnessModifier = new float[numSamples];
		
		
		int prevIndex= myWorldCell.MyWorldInstance.WrapCellIndex(myWorldCell.CellIndex-1);
		int nextIndex =myWorldCell.MyWorldInstance.WrapCellIndex(myWorldCell.CellIndex+1);

		
		
		// Each value is 1 for a cell below water level and 0 otherwise. The neighbour values are
		// then averaged with this cell's, so adjacent cells meet at the same edge value.
		float prevVal = (myWorldCell.PrevCell.CellHeight<myWorldCell.MyWorldInstance.terrainDescription.waterLevel)?1:0;
		float thisVal = (myWorldCell.CellHeight<myWorldCell.MyWorldInstance.terrainDescription.waterLevel)?1:0;
		float nextVal = (myWorldCell.NextCell.CellHeight<myWorldCell.MyWorldInstance.terrainDescription.waterLevel)?1:0;
		
		
		
		prevVal = (prevVal+thisVal)*.5f;
		nextVal = (nextVal+thisVal)*.5f;
		
		
		// The first half ramps from the previous-edge value to this cell's value at the midpoint.
		// A wet cell beside a dry one goes from 0.5 at i=0 to 1 at i=34 of 69. Index 0 is always
		// written, so the arc must yield at least one sample.
		for(int i=0;i<=numSamples/2;i++) {
			
			wetnessModifier[i] = Mathf.Lerp(prevVal,thisVal,Mathf.InverseLerp(0,numSamples/2,i));
			
		}
		
		for(int i=numSamples/2+1;i<numSamples;i++) {
			
			wetnessModifier[i] = Mathf.Lerp(thisVal,nextVal,Mathf.InverseLerp(numSamples/2+1,numSamples-1,i));
			
		}

		
		
		
		// Dividing by numSamples - 1 makes the last sample land exactly on endAngle.
		float angleStep = angle / (float)(numSamples - 1);
		
		Vector3[] vertsOutline,normsOutline;


		myWorldInstance.TracePlanet (startAngle, numSamples, angleStep, out vertsOutline,out normsOutline);
		
		
		float[] flatnessDists;
		
		myWorldInstance.CalcFlatnessValues (startAngle, numSamples, angleStep, out flatnessDists);
		
		
		Vector3[] bottomOutline= new Vector3[vertsOutline.Length];
		
		
		for(int i=0;i<vertsOutline.Length;i++) {
			
			// The normalised point is its direction from the origin, so each point moves
			// TopsoilDepth inward.
			bottomOutline[i] = vertsOutline[i]-(vertsOutline[i].normalized*TopsoilDepth);
			
		}
		
		float[] bottomLengths = MathHelpers.TallyRealDistances(bottomOutline);
		float[] topLengths = MathHelpers.TallyRealDistances(vertsOutline);
		
		Vector2[] bottomXY=new Vector2[bottomLengths.Length];
		
		Vector2[] topXY=new Vector2[topLengths.Length];
		
		float bottomTally = 0;
		float topTally= 0;
		for(int i=0;i<bottomLengths.Length;i++) {
			
			bottomXY[i] = new Vector2(bottomTally,0);
			
			topXY[i] = new Vector2(topTally,1);
			
			
			bottomTally+=1f;
			topTally+=1f;
			
			
		}
		
		
		
		// One hub plus one vertex per sample, and one triangle per adjacent pair: 69 samples give
		// 70 vertices and 68 triangles.
		int numVerts = (1*numSamples) + 1;
		
		int numTriangles =  1 * (numSamples - 1);
		
		
		Vertices = new Vector3[numVerts];
		Normals = new Vector3[numVerts];
		UVs1 = new Vector2[numVerts];
		UVs2 = new Vector2[numVerts];
		Triangles = new int[numTriangles * 3];
		MyColours = new Color[numVerts];
		

		
		
		
		
		float sliceDepth = 110f;
		
		Vector3 cellPosition = Vector3.zero;
		Vector3 depthOffset = -WorldInstance.SLICE_AXIS.normalized * sliceDepth;
		
		// cellPosition is zero here, so the hub is the depth offset itself and the rim stays in
		// the outline's own space.
		Vertices[0] = depthOffset-cellPosition;
		Normals[0] = Vertices[0].normalized;
		
		UVs1[0] = new Vector2(0,1);
		UVs2[0] = Vector2.zero;
		#region set up the vertices in the arrays
		for(int i=0;i<numSamples;i++) {
			
			
			// The rim vertex for sample i sits at i+1, after the hub at 0.
			int arrayIndex = (i*1)+1;
			
			
			Vertices[arrayIndex] = bottomOutline[i]+depthOffset-cellPosition;
			
			Normals[arrayIndex] = Normals[0];
			
			UVs1[arrayIndex] = new Vector2(0,0);
			// y runs from 0 to 1 along the rim: sample 34 of 69 gives 34/68 = 0.5.
			UVs2[arrayIndex] = new Vector2(wetnessModifier[i],i/(numSamples-1f));
			
		}
		
		for(int i=0;i<numSamples-1;i++) {
			
			int il = (i)+1;
			int ilPlus = il+1;
		
			int baseIndex = i*(1)*3;

			// Each triangle joins the hub to two neighbouring rim vertices; swapping the last two
			// indices would flip which side faces front.
			Triangles[baseIndex+0]=0;
			Triangles[baseIndex+1]=ilPlus;
			Triangles[baseIndex+2]=il;
			




				
		}
		
		
	
		#endregion

		
	}
	
	





	
}
