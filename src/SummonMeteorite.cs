using UnityEngine;

/**
 * This script will summon meteorites at a random arrival time.
 * 
 * The arrival time will be between the range given to it to
 * allow time for the player to reach the targeted cell.
 * 
 **/
public class SummonMeteorite : MonoBehaviour 
{
	public float minArrivalTime					= 1.0f;							// Min time to arrival
	public float maxArrivalTime					= 6.0f;							// Max time to arrival
	public int[] targetCells					= new int[4];					// Array of cells it could come to
	public string plantType1					= string.Empty;					// Possible plant to arrive
	public int plant1Weight						= 1;							// Weight for the above plant
	public string plantType2					= string.Empty;					// Possible plant to arrive
	public int plant2Weight						= 1;							// Weight for the above plant
	public string plantType3					= string.Empty;					// Possible plant to arrive
	public int plant3Weight						= 1;							// Weight for the above plant
	public string plantType4					= string.Empty;					// Possible plant to arrive
	public int plant4Weight						= 1;							// Weight for the above plant
	private float arrivalTime					= 0.0f;							// The time it will arrive
	private int targetCell						= -1;							// The cell it will land in
	private string[] plants						= new string[3]{ string.Empty, string.Empty, string.Empty };	// The plants it is able to summon
	private WorldInstance wi					= null;							// Current world it is in
	public string worldName						= "Earth 2";					// The world's name

	/**
	 * Summon the meteorite. Sets the meteorite to be due.
	 * 
	 **/
	public void Summon() 
	{
		// Set meteorite to land here
		wi = Universe.FindWorldByName(worldName);
		
		// Get a seed
		Random.seed = (int)System.DateTime.Now.Ticks;
		
		// Work out the time it will be due
		arrivalTime = Random.Range(minArrivalTime, maxArrivalTime);

		// Check the target cells are valid
		for (int index = 0; index < targetCells.Length; index++)
		{
			// Negatives and values from NumCells up are replaced.
			if ( targetCells[index] < 0 || targetCells[index] >= wi.NumCells )
			{
				Debug.LogWarning("Meteorite cannot be summoned to a cell outside this world! Setting to valid cell");
				targetCells[index] = 61;
			}
		}

		// Random.Range with int arguments excludes the upper bound, so every entry of targetCells
		// can be picked and the index stays in range.
		int tempI		= Random.Range(0, targetCells.Length);			// Work out a random cell each time. 
		targetCell		= targetCells[tempI];							// Set the target cell to that.
		// This log adds arrivalTime to the wall clock, while the saved due time below adds it to
		// TimeController's clock, so the two can differ.
		Debug.Log("Meteorite will arrive at " + System.DateTime.Now.AddHours(arrivalTime) );
		
		// Get plants
		for (int index = 0; index < plants.Length; index++)
		{
			// Each pass adds its index to the tick count, so the seed differs from pass to pass
			// even when the clock has not moved.
			Random.seed = (int)System.DateTime.Now.Ticks + index + 1;
			// The roll runs from 1 to the weight total inclusive, because the int upper bound is
			// exclusive. With weights 1,1,1,1 it gives 1 to 4, one value per plant.
			int tempR = Random.Range(1, plant1Weight + plant2Weight + plant3Weight + plant4Weight + 1);
			
			// The bands are cumulative. With weights 2,1,1,1: 1-2 is plant 1, 3 is plant 2, 4 is
			// plant 3, and 5 is plant 4.
			if ( tempR <= plant1Weight )
			{
				plants[index] = plantType1;
			}
			else if ( tempR <= plant1Weight + plant2Weight )
			{
				plants[index] = plantType2;
			}
			else if ( tempR <= plant1Weight + plant2Weight + plant3Weight )
			{
				plants[index] = plantType3;
			}
			else
			{
				plants[index] = plantType4;
			}
		}
		
		// Set meteorite as due.
		Universe.MyEventSaveData.MeteoriteDue		= true;
		// The arrival time is used as hours, so the default range of 1 to 6 means 1 to 6 hours
		// from now.
		Universe.MyEventSaveData.MeteoriteDueTime	= TimeController.GetTime().AddHours(arrivalTime);
		Universe.MyEventSaveData.MeteoriteTargetCell= targetCell;
		Universe.MyEventSaveData.MeteoritePlantName1= plants[0];
		Universe.MyEventSaveData.MeteoritePlantName2= plants[1];
		Universe.MyEventSaveData.MeteoritePlantName3= plants[2];
		// All due fields are written before Save so the stored meteorite is complete.
		Universe.MyEventSaveData.Save();
	}
}
