/*
 * Makes the meteorite person appear once, with a crash effect, at a fixed cell of a named world,
 * and records the arrival in the event save data. At start-up, an earlier arrival restores the
 * person at once and reports the event finished. Otherwise the person is hidden, and the event
 * waits until there is no player driver or the driver is far enough from that cell.
 */
using UnityEngine;

public class MeteoritePersonIntialEvent : ShuEvent
{
    private WorldInstance world;
    
    public GameObject meteoritePersonObject;
    public GameObject crashEffectObject;
    public PlayMakerFSM crashEffectFSM;
    
    public int cell = 200;
    public int distanceCheck = 25;
    public int atmosphereRequirement = 1;
    public string worldName = "Earth 2";
    
    public override bool OnGameInit()
    {
        world = Universe.FindWorldByName(worldName);
        
        if (Universe.MyEventSaveData.MeteoritePersonArrived)
        {
            SetMeteoritePerson();
            return true;
        }
        else
        {
            DeSetMeteoritePerson();
            return false;
        }
    }
    
    public override bool ConditionsMet()
    {
        // Fires when no driver exists, or when the first driver's cell differs from the target
        // cell by more than distanceCheck, as measured by DiffBetweenCells.
        return Folk.MasterDriver.Count == 0 || world.MyWorldStatus.DiffBetweenCells(Folk.MasterDriver[0].LastCellIndexOnWorld, cell) > distanceCheck;
    }
    
    public override void Trigger()
    {
        Debug.Log("Meteorite Person Incoming!");
        SetMeteoritePerson();
        
        crashEffectObject.transform.position = world.WorldCells[cell].MyTransform.position;
        crashEffectObject.SetActive(true);
        PlayMakerFSM.BroadcastEvent("Play Meteorite Crash Effect");
        
        // SetMeteoritePerson has already set MeteoritePersonArrived, so this save persists the
        // arrival for the next launch.
        Universe.MyEventSaveData.Save();
    }
    
    private void SetMeteoritePerson()
    {
        meteoritePersonObject.transform.position = world.WorldCells[cell].MyTransform.position;
        meteoritePersonObject.transform.localRotation = world.WorldCells[cell].CellToWorldRotation;
        // Parenting to the cell makes the person follow that cell's transform from now on.
        meteoritePersonObject.transform.parent = world.WorldCells[cell].MyTransform;
        
        Universe.MyEventSaveData.MeteoritePersonArrived = true;
        meteoritePersonObject.SetActive(true);
    }
    
    private void DeSetMeteoritePerson()
    {
        meteoritePersonObject.transform.parent = null;
        
        Universe.MyEventSaveData.MeteoritePersonArrived = false;
        meteoritePersonObject.SetActive(false);
    }
    
    public override bool AutoRepeat
    {
        get { return false; }
    }
}
