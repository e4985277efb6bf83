using UnityEngine;

public class ShrelicEvent : ShuEvent
{
    [SerializeField]
    public bool isStartingShuplant;
    [SerializeField]
    public int shrelicIndex;

    public GameObject shrelicObject;
    public int cell = 200;
    public string shuplantName;
    public string worldName = "Earth 2";
    
    private WorldInstance world;
    private Shrelic shrelicScript;
    
    private void Awake()
    {
        // The script is cached in Awake, because OnGameInit and ConditionsMet use it.
        shrelicScript = shrelicObject.GetComponent<Shrelic>();
    }
    
    /// <summary>
    /// The cell is always reserved and the shrelic always placed. A starting shuplant is planted
    /// and marked seeded on every init.
    /// </summary>
    public override bool OnGameInit()
    {
        world = Universe.FindWorldByName(worldName);
        world.MyWorldStatus.CellStatus[cell].IsReserved = true;
        SetShrelic();
        
        if (isStartingShuplant)
        {
            world.MyWorldStatus.CellStatus[cell].ForcePlant(PlantDatabase.PropertiesByName[shuplantName].guid, 1f);
            Universe.MyEventSaveData.IsShrelicSeeded[shrelicIndex] = true;
            Universe.MyEventSaveData.Save();
            shrelicScript.IsShrelicActive = true;
            return true;
        }
        else
        {
            if (Universe.MyEventSaveData.IsShrelicSeeded[shrelicIndex])
            {
                shrelicScript.IsShrelicActive = true;
                return true;
            }
            else
            {
                // An unseeded shrelic rewrites false, saves, and stays waiting.
                DeSeedShrelic();
                return false;
            }
        }
    }
    
    public override bool ConditionsMet()
    {
        // if the shrelic has been decapitated AND the shutail has enough seeds then it MAY succeed
        if (shrelicScript.GotTailCollision && ShuStateSaveData.MyShuStateSaveData.TailSeedSize == 1f)
        {
            return true;
        }

        // if the shrelic quit before the player could quit that would otherwise make it succeed, it will be reset and have to start over
        shrelicScript.ResetCollisionFlag();
        return false;
    }
    
    public override void Trigger()
    {
        SeedShrelic();
    }

    public override bool AutoRepeat
    {
        get { return false; }
    }

    // sets shuplant and saves it to EventSaveData
    private void SeedShrelic()
    {
        Debug.Log("Successfully seeded a shrelic!");
        
        world.MyWorldStatus.CellStatus[cell].TryToPlaceSeed(PlantDatabase.PropertiesByName[shuplantName].guid, true, false);
        // The seed is spent here, so the tail must fill up again before another shrelic can be
        // seeded.
        ShuStateSaveData.MyShuStateSaveData.TailSeedSize = 0f; // shu lost its seed by planting it
        
        Universe.MyEventSaveData.IsShrelicSeeded[shrelicIndex] = true;
        shrelicScript.IsShrelicActive = true;
        Universe.MyEventSaveData.Save();
    }

    // deseeds shrelic and sets bool in EventSaveData
    private void DeSeedShrelic()
    {
        Universe.MyEventSaveData.IsShrelicSeeded[shrelicIndex] = false;
        Universe.MyEventSaveData.Save();
    }
    
    private void SetShrelic()
    {
        shrelicObject.transform.position = world.WorldCells[cell].MyTransform.position;
        shrelicObject.transform.localRotation = world.WorldCells[cell].CellToWorldRotation;
        shrelicObject.transform.parent = world.WorldCells[cell].MyTransform;
        shrelicObject.SetActive(true);
    }
}
