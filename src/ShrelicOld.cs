/*
 * Places a shrelic on a named world's cell and lets a full tail seed plant its shuplant there.
 * Update polls Universe.FindWorldByName each frame until the world exists. It then parents the
 * shrelic to cell MyCellIndex with the cell's rotation and zero local offset, and marks it seeded
 * if the cell already holds the ShuplantName plant. OnTriggerEnter does nothing once seeded.
 * Otherwise a TailSeedSize of exactly 1 is spent by resetting it to 0, and the plant's seed is
 * placed on the cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShrelicOld : MonoBehaviour 
{
    public static List<ShrelicOld> AllShrelics = new List<ShrelicOld>();

    public string MyWorldName;
	public int MyCellIndex;
	public string ShuplantName; 
	
	WorldInstance myWorldInstance;
    ShuTailSeed myTailSeed;
	
	bool inited = false; 
	bool seeded = false;
	
	void Start () 
	{
        if (AllShrelics.Contains(this))
        {
            Debug.LogWarning("This shrelic was already added to the list and is attempting to add itself again.");
        }
        else
        {
            AllShrelics.Add(this);
        }
	}
	
	void Update () 
	{
		if(inited)
		{
			return; 
		}
		
		myWorldInstance = Universe.FindWorldByName(MyWorldName); 
		if(myWorldInstance != null)
		{
			inited = true;
			
			transform.parent = myWorldInstance.WorldCells[MyCellIndex].MyTransform;
			transform.localRotation = myWorldInstance.WorldCells[MyCellIndex].CellToWorldRotation;
			transform.localPosition = Vector3.zero; 
			
			if(myWorldInstance.MyWorldStatus.CellStatus[MyCellIndex].PlantType == PlantDatabase.PropertiesByName[ShuplantName].guid)
			{
				seeded = true;
			}
			else if(myWorldInstance.MyWorldStatus.CellStatus[MyCellIndex].PlantType != System.Guid.Empty)
			{
				myWorldInstance.MyWorldStatus.CellStatus[MyCellIndex].DestroyAnyPlant();
				Debug.LogWarning("Shrelic location has a plant already. This is due to Gartatia's laziness and should be corrected.");
			}
		}
	}
	
    void OnTriggerEnter(Collider c)
    {
		if(this.seeded)
		{
			return; 
		}

        this.myTailSeed = c.gameObject.GetComponent<ShuTailSeed>();

        if (this.myTailSeed == null)
        {
            Debug.LogError("Shrelic triggered by non-seed. Check your physics layers.");
        }

		// Any other size, including a larger one, only logs a message and leaves the shrelic
		// unseeded.
		if(ShuStateSaveData.MyShuStateSaveData.TailSeedSize == 1)
		{
			Debug.Log("Successfully seeded a shrelic!"); 
			
			ShuStateSaveData.MyShuStateSaveData.TailSeedSize = 0;
			
			myWorldInstance.MyWorldStatus.CellStatus[MyCellIndex].TryToPlaceSeed(PlantDatabase.PropertiesByName[ShuplantName].guid, true, false); 
			
			if(myWorldInstance.MyWorldStatus.CellStatus[MyCellIndex].PlantType != System.Guid.Empty)
			{
				myWorldInstance.MyWorldStatus.CellStatus[MyCellIndex].DestroyAnyPlant();
				Debug.LogWarning("Shrelic location has a plant already. This is due to Gartatia's laziness and should be corrected.");
			}
			
			seeded = true;
		}
		else
		{
			Debug.Log ("Tail seed not yet big enough. Work on that."); 
		}
    }
}
