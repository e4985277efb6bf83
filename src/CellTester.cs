/*
 * Debug component that, each frame, follows the world and cell index last recorded on the assigned
 * Shu. It caches that cell, its status and its two neighbours, logs the cell's steepness and
 * underwater flag when C is released, and draws gizmos for them. Update fills the fields that
 * OnDrawGizmos reads, so nothing is drawn until a nearest world has been recorded.
 */
using UnityEngine;

public class CellTester : MonoBehaviour {

    public Shu myShu;

    private WorldCell worldCell;
    private WorldCell worldCellRight;
    private WorldCell worldCellLeft;

    private WorldCellStatus worldCellStatus;

    private WorldInstance worldInstance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        

        // Until the Shu has a nearest world the cached fields stay unset, and OnDrawGizmos then
        // sees a null worldCell and draws nothing.
        if ( myShu.LastNearestWorld == null )
            return;

        worldInstance = myShu.LastNearestWorld;
        // The raw index goes through WrapCellIndex before it indexes CellStatus and WorldCells,
        // and so do the offset indices below. Status and cell are both read at that same wrapped
        // index.
        worldCellStatus = worldInstance.MyWorldStatus.CellStatus[worldInstance.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)];
        worldCell = worldInstance.WorldCells[worldInstance.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld)];

        // The field named right holds the cell at index minus one, and the one named left holds
        // the cell at index plus one.
        worldCellRight = worldInstance.WorldCells[worldInstance.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld - 1)];
        worldCellLeft = worldInstance.WorldCells[worldInstance.MyWorldStatus.WrapCellIndex(myShu.LastCellIndexOnWorld + 1)];

        if( Input.GetKeyUp(KeyCode.C) )
        {
            Debug.Log("Cell " + worldCell.CellIndex + 
                ":\nsteepness " + worldCellStatus.CellSteepness +
                "\nunder water " + worldCellStatus.IsUnderWater +"\n");
            
        }
	}

    void OnDrawGizmos()
    {
        if (worldCell == null || worldInstance == null)
            return;

        Color col;

        // IsWet is tested first, so a cell that is both wet and underwater is drawn green. Blue is
        // for underwater only, and yellow is for neither.
        if (worldCellStatus.IsWet)
            col = new Color(0.2f, 1.0f, 0.2f, 0.4f);
        else if (worldCellStatus.IsUnderWater)
            col = new Color(0.1f, 0.2f, 0.8f, 0.4f);
        else
            col = new Color(1.0f, 1.0f, 0.1f, 0.4f);

        Gizmos.color = col;
        Gizmos.DrawSphere(worldCell.MyTransform.position, 3f);
        // The outline uses the same colour at full alpha, so the sphere shows as a translucent
        // fill with a solid rim.
        col.a = 1.0f;
        Gizmos.color = col;
        Gizmos.DrawWireSphere(worldCell.MyTransform.position, 3f);

        Gizmos.color = Color.red;
        // The red ray is the cell's SurfaceNormal and the white ray its WorldNormal, both 4 units
        // long and drawn from the same origin so they can be compared.
        Gizmos.DrawRay(worldCell.MyTransform.position, worldCell.SurfaceNormal * 4.0f);
        Gizmos.color = Color.white;
        Gizmos.DrawRay(worldCell.MyTransform.position, worldCell.WorldNormal * 4f);

        // Neighbours get only a faint outline at the same radius.
        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
        Gizmos.DrawWireSphere(worldCellRight.MyTransform.position, 3f);
        Gizmos.DrawWireSphere(worldCellLeft.MyTransform.position, 3f);
    }
}
