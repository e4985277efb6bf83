/*
 * Keyboard controls acting on the world cell nearest to myShu. Number keys 1 to 9 and 0 seed
 * plantNames entries 0 to 9, Delete clears the cell's plant, and Page Up and Page Down change its
 * PlantScale by 0.3. Nothing happens until LastNearestWorld is set, and each key acts once per
 * press.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PlantSeederAmazing : MonoBehaviour 
{
	public Folk myShu;

	public List<string> plantNames = new List<string>();


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( myShu.LastNearestWorld == null )
			return;

		// Each key acts only when the list is long enough to hold its index.
		if ( Input.GetKeyDown (KeyCode.Alpha1) && plantNames.Count > 0 )
		{
			TrySeed( plantNames[0] );
		}

		if ( Input.GetKeyDown (KeyCode.Alpha2) && plantNames.Count > 1 )
		{
			TrySeed( plantNames[1] );
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha3) && plantNames.Count > 2 )
		{
			TrySeed( plantNames[2] );
		}	

		if ( Input.GetKeyDown (KeyCode.Alpha4) && plantNames.Count > 3 )
		{
			TrySeed( plantNames[3] );
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha5) && plantNames.Count > 4 )
		{
			TrySeed( plantNames[4]);
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha6) && plantNames.Count > 5 )
		{
			TrySeed( plantNames[5]);
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha7) && plantNames.Count > 6 )
		{
			TrySeed( plantNames[6]);
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha8) && plantNames.Count > 7 )
		{
			TrySeed( plantNames[7]);
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha9) && plantNames.Count > 8 )
		{
			TrySeed( plantNames[8]);
		}
		
		if ( Input.GetKeyDown (KeyCode.Alpha0) && plantNames.Count > 9 )
		{
			TrySeed( plantNames[9]);
		}

		// Delete and the page keys need no list entry, so they work even when plantNames is empty.
		if ( Input.GetKeyDown (KeyCode.Delete))
		{
			TryKill();
		}

		if ( Input.GetKeyDown (KeyCode.PageUp))
		{
			PlusPlus();
		}

		if ( Input.GetKeyDown (KeyCode.PageDown))
		{
			MinusMinus();
		}
	}

	void TrySeed( string plantName )
	{
		// Only names found in the database are seeded. WrapCellIndex maps LastCellIndexOnWorld
		// onto the world's cell array before the plant's stored guid is placed there.
		if ( PlantDatabase.PlantExists( plantName ) && myShu.LastNearestWorld != null )
			myShu.LastNearestWorld.MyWorldStatus.CellStatus[ myShu.LastNearestWorld.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)].TryToPlaceSeed( PlantDatabase.PropertiesByName[plantName].guid, false, false);
	}

	void TryKill()
	{
		if ( myShu.LastNearestWorld != null )
			myShu.LastNearestWorld.MyWorldStatus.CellStatus[ myShu.LastNearestWorld.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)].PlantType = Guid.Empty;
	}

	void PlusPlus()
	{
		// Adds 0.3 capped at 1, so 0.8 becomes 1.0. MinusMinus mirrors this with a floor of 0, so
		// 0.2 becomes 0.
		if ( myShu.LastNearestWorld != null )
			myShu.LastNearestWorld.MyWorldStatus.CellStatus[ myShu.LastNearestWorld.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)].PlantScale = Mathf.Min(1.0f,myShu.LastNearestWorld.MyWorldStatus.CellStatus[ myShu.LastNearestWorld.MyWorldStatus.WrapCellIndex( myShu.LastCellIndexOnWorld )].PlantScale + 0.3f);
	}
	
	void MinusMinus()
	{
		if ( myShu.LastNearestWorld != null )
			myShu.LastNearestWorld.MyWorldStatus.CellStatus[ myShu.LastNearestWorld.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)].PlantScale = Mathf.Max(0f,myShu.LastNearestWorld.MyWorldStatus.CellStatus[ myShu.LastNearestWorld.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)].PlantScale - 0.3f);
	}
}
