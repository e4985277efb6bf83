/*
 * Scrolls a tiled background and keeps just enough rows of pooled tiles to cover the main camera's
 * view. Each Update moves the object, finds the camera's world corners at its depth, and
 * AdjustRows adds or recycles rows at each edge until the band of rows [bottomRow, topRow] matches
 * what the view needs. Tiles come from a named recycling centre and are tracked by column and row,
 * so whole rows can be shut down and removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AutoTiledBackground : MonoBehaviour {

	/// <summary>
	/// Names the recycling centre that supplies the tile items.
	/// </summary>
	public string tileRecyclingCentreName = "RC_FillThisInAlex";
	public float tileSize = 12.0f;
	public Vector3 scrollRate = new Vector3 (0.0f, -20.0f, 0.0f);
	private Vector3 worldBottomLeft, worldTopRight;
	private Transform myTransform;
	
	/// <summary>
	/// Columns stay fixed at -1 through 1, so every row holds three tiles side by side.
	/// </summary>
	private int rightCol = 1;
	private int leftCol = -1;
	/// <summary>
	/// topRow -1 with bottomRow 0 is an empty band; the first bottom add fills row -1 and the first
	/// top add fills row 0.
	/// </summary>
	private int topRow;
	private int bottomRow;
	/// <summary>
	/// Maps column to a map of row to tile, so a row is removed by checking every column.
	/// </summary>
	private Dictionary<int, Dictionary<int, RecycleableItem>> tilesByColRow = new Dictionary<int, Dictionary<int, RecycleableItem>>();

	void Start () {
		myTransform = transform;
		topRow = -1;
	}
	
	// Update is called once per frame
	void Update () {
		myTransform.position += scrollRate * Time.deltaTime;
		// This is the distance from the camera to the background plane, so the viewport corners
		// are found at the background's depth.
		float depth = myTransform.position.z - Camera.main.transform.position.z;
		worldBottomLeft = Camera.main.ViewportToWorldPoint (new Vector3 (0.0f, 0.0f, depth));
		worldTopRight = Camera.main.ViewportToWorldPoint (new Vector3 (1.0f, 1.0f, depth));
		AdjustRows ();
	}
	
	private void AdjustRows () {
		// Rows are added before they are removed, and each loop moves the edge by one row until it
		// meets the needed value.
		while (NecessaryBottomRow() < bottomRow) {
			AddToBottom ();
		}
		while (NecessaryTopRow() > topRow) {
			AddToTop ();
		}
		while (NecessaryBottomRow() > bottomRow) {
			RemoveFromBottom ();
		}
		while (NecessaryTopRow() < topRow) {
			RemoveFromTop ();
		}
	}
	
	// If worldBottomLeft.v < myPos.v + ((bottomRow+1)*tileSide) then add row
	private int NecessaryBottomRow () {
		// The cast truncates toward zero, and one extra row is kept below; an edge 50 below with
		// tileSize 12 gives (int)-4.17 - 1 = -5.
		return (int)((worldBottomLeft.y - myTransform.position.y)/tileSize) - 1;
	}
	
	// If worldTopRightv > myPos.v + (topRow-1)*tileside, then add row.
	private int NecessaryTopRow () {
		// Mirrors the bottom case with one spare row above; an edge 50 above with tileSize 12
		// gives 4 + 1 = 5.
		return (int)((worldTopRight.y - myTransform.position.y)/tileSize) + 1;
	}
	
	private void AddToBottom () {
		bottomRow--;
		// The position is local to this object, so tiles scroll along with it.
		float vertPos = bottomRow * tileSize;
		AddRow (vertPos, bottomRow);
	}
	
	private void AddToTop () {
		topRow++;
		float vertPos = topRow * tileSize;
		AddRow (vertPos, topRow);
	}
	
	private void RemoveFromBottom () {
		RemoveAndRecycleRow (bottomRow);
		bottomRow++;
	}
	
	private void RemoveFromTop () {
		RemoveAndRecycleRow (topRow);
		topRow--;
	}
	
	// Fill a row with all the columns
	private void AddRow (float vertPos, int rowID) {
		
		for (int colID = leftCol; colID < rightCol + 1; colID++) {
			// Tiles sit at local z 2, behind anything at local z 0.
			Vector3 position = new Vector3 (colID * tileSize, vertPos, 2.0f);
			RecycleableItem tile = RecyclingCentre.CreateNew (tileRecyclingCentreName, Vector3.zero);
			// When the centre returns null the tile is skipped, leaving a gap at that cell.
			if (tile != null) {
				tile.MyTransform.parent = myTransform;
				tile.MyTransform.localPosition = position;
				AddTile (colID, rowID, tile);
			}
		}
	}
	
	// Handles the adding of tiles to the dictionary system
	private void AddTile (int col, int row, RecycleableItem ri) {
		// Adding the same column and row twice throws, so the row counters have to stay in step
		// with the dictionary.
		if (tilesByColRow.ContainsKey (col) && tilesByColRow[col].ContainsKey (row)) {
			throw new Exception ("Tile already added: " + col +", "+ row);
		} else {
			if (tilesByColRow.ContainsKey (col)) {
				tilesByColRow [col].Add (row, ri);
			} else {
				Dictionary<int, RecycleableItem> colInfo = new Dictionary<int, RecycleableItem> ();
				colInfo.Add (row, ri);
				tilesByColRow.Add (col, colInfo);
			}
		}
	}
	
	/// <summary>
	/// Shuts down and removes the tile in this row from each column; empty column entries are kept.
	/// </summary>
	private void RemoveAndRecycleRow (int row) {
		Dictionary<int, RecycleableItem> colInfo;
		foreach (int colID in tilesByColRow.Keys) {
			colInfo = tilesByColRow[colID];
			if (colInfo.ContainsKey (row)) {
				colInfo[row].ShutDownRecycleable ();
				colInfo.Remove (row);
			}
		}
	}

}
