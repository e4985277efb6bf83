/*
 * Lands a scheduled meteorite once its due time has passed. It moves a crash effect to the saved
 * target cell, shows it, and then plants up to three saved plant types in cells around that cell
 * on the world named Earth 2. All its state comes from Universe.MyEventSaveData, and it clears the
 * due flag and saves afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeteoriteEvent : ShuEvent
{
    /// <summary>
    /// Tells PlayMaker state machines whether a meteorite is pending, and returns false so the
    /// manager always keeps this event waiting.
    /// </summary>
    public override bool OnGameInit()
    {
        if (Universe.MyEventSaveData.MeteoriteDue)
        {
            PlayMakerFSM.BroadcastEvent("Meteorite In Queue");
        }
        else
        {
            PlayMakerFSM.BroadcastEvent("Meteorite Not In Queue");
        }
        return false;
    }
    
    public override bool ConditionsMet()
    {
        // Both checks are needed: MeteoriteDueTime keeps its old value after a landing, so only
        // the flag prevents a repeat.
        return Universe.MyEventSaveData.MeteoriteDue && TimeController.GetTime() >= Universe.MyEventSaveData.MeteoriteDueTime;
    }
    
    public WorldInstance world;
    public GameObject crashEffectObject;
    public PlayMakerFSM crashEffectFSM;
    
    public override void Trigger()
    {
        Debug.Log("Meteorite Incoming! Cell: " + Universe.MyEventSaveData.MeteoriteTargetCell);
        
        crashEffectObject.transform.position = world.WorldCells[Universe.MyEventSaveData.MeteoriteTargetCell].MyTransform.position;
        crashEffectObject.SetActive(true);
        PlayMakerFSM.BroadcastEvent("Play Meteorite Crash Effect");
        
        WorldInstance Earth2 = Universe.FindWorldByName("Earth 2");
        
        if (Earth2 != null)
        {
            if (PlantDatabase.PlantExists(Universe.MyEventSaveData.MeteoritePlantName1))
            {
                // Names that PlantExists does not recognise are skipped, so any of the three slots
                // can be left unused.
                EstablishNewPlant(Earth2, Universe.MyEventSaveData.MeteoriteTargetCell - 1, PlantDatabase.PropertiesByName[Universe.MyEventSaveData.MeteoritePlantName1]);
            }
            
            if (PlantDatabase.PlantExists(Universe.MyEventSaveData.MeteoritePlantName2))
            {
                EstablishNewPlant(Earth2, Universe.MyEventSaveData.MeteoriteTargetCell + 1, PlantDatabase.PropertiesByName[Universe.MyEventSaveData.MeteoritePlantName2]);
            }
            
            if (PlantDatabase.PlantExists(Universe.MyEventSaveData.MeteoritePlantName3))
            {
                EstablishNewPlant(Earth2, Universe.MyEventSaveData.MeteoriteTargetCell + 2, PlantDatabase.PropertiesByName[Universe.MyEventSaveData.MeteoritePlantName3]);
            }
        }
        
        // AutoRepeat keeps this event in the waiting list, so clearing the flag and saving is what
        // stops it from firing every frame until a new meteorite is scheduled.
        Universe.MyEventSaveData.MeteoriteDue = false;
        Universe.MyEventSaveData.Save();
    }
    
    private void EstablishNewPlant(WorldInstance wi, int cellInd, PlantProperties prop)
    {
        // Offsets around the target can fall outside the cell range (target 0 gives -1), so the
        // index is wrapped before use.
        int wrappedCellInd = wi.MyWorldStatus.WrapCellIndex(cellInd);
        
        wi.MyWorldStatus.CellStatus[wrappedCellInd].DestroyAnyPlant(); // in case the player was irresponsible and planted another plant first
        wi.MyWorldStatus.CellStatus[wrappedCellInd].ForcePlant(prop.guid, 0.7f);
    }
    
    public override bool AutoRepeat
    {
        get { return true; }
    }
}
