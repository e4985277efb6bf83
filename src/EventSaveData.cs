/*
 * Holds the persistent flags and counters for world events (meteorite, purchases, tutorial counts,
 * shrelic seeding) and round-trips them through an XML file in the persistent data directory. Save
 * makes sure the directory exists and then writes every public field with XmlSerializer, and Load
 * reads the same file back. A missing or unreadable file never throws out of Load. Instead it
 * yields a fresh instance whose fields hold their defaults: false, zero, null, and a four-slot
 * shrelic array of false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

public class EventSaveData
{
    // Save game files go in the directory returned by Application.persistentDataPath.

    public static string EventSaveDirectory
    {
        get { return Application.persistentDataPath; }
    }
    
    #region Member variables
    
    // Meteorites
    public bool MeteoritePersonArrived;
    public bool MeteoriteDue;
    /// <summary>
    /// Compared against TimeController.GetTime() by the meteorite event, and only consulted there
    /// while MeteoriteDue is true.
    /// </summary>
    public DateTime MeteoriteDueTime;
    public int MeteoriteDueType;
    /// <summary>
    /// Index into a world's cell list; the meteorite event also plants at this index minus one,
    /// plus one and plus two.
    /// </summary>
    public int MeteoriteTargetCell;
    public string MeteoritePlantName1;
    public string MeteoritePlantName2;
    public string MeteoritePlantName3;
    
    // Purchases
    public bool HasMetNa;
    public bool HasBoughtFromNaBefore;
    public int NumOfPurchases; // this stays active till it hits 3 (then resets), and is used to show to the player how many purchases remain until a new item is added
    
    // Tutorial
    public int TiltTutDisplayCount; // saying how many times the tilt tutorial got displayed without them doing it
    public int ShakeTutDisplayCount;
    public int JumpTutDisplayCount;
	public int EatTutDisplayCount;
    
    // Shrelics
    public bool[] IsShrelicSeeded = new bool[4];
    
    #endregion

    #region File IO

    public void Save()
    {
        string dirName = EventSaveDirectory;
        
        if (!Directory.Exists(dirName))
        {
            Directory.CreateDirectory(dirName);
        }

        // The same path Load builds, so the file written here is the one read back.
        string filename = dirName + "/EventSaveData.xml";
        SaveAs(filename);
    }

    private void SaveAs(string filename)
    {
        XmlSerializer serializer = new XmlSerializer(GetType());

        try
        {
            // FileMode.Create truncates an existing file, so each save fully replaces the previous
            // contents.
            FileStream file = File.Open(filename, FileMode.Create, FileAccess.Write);

            StreamWriter writer = new StreamWriter(file);
            serializer.Serialize(writer, this);
            writer.Close();

            file.Close();
        }
        catch (IOException e)
        {
            Debug.LogError("Failed saving file " + filename + "\n" + e.ToString());
        }
    }

    public static EventSaveData Default()
    {
        return new EventSaveData();
    }

    public static EventSaveData Load()
    {
        return LoadFromFile(EventSaveDirectory + "/EventSaveData.xml");
    }
    
    private static EventSaveData LoadFromFile(string filename)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(EventSaveData));

        try
        {
            using FileStream file = File.Open(filename, FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(file);

            EventSaveData es = (EventSaveData)serializer.Deserialize(reader);

            reader.Close();

            file.Close();

            return es;
        }
        catch (FileNotFoundException)
        {
            // A first run with no file lands here; defaults are returned, but nothing is written
            // until Save is called.
            Debug.Log("No event save data. Creating a new file.");
            return new EventSaveData();
        }
        catch (Exception e)
        {
            // Any other failure, such as malformed XML, is logged and also falls back to defaults,
            // so the next Save overwrites the unreadable file.
            Debug.LogError("Error when trying to open event save data.\n" + e.ToString());
            return new EventSaveData();
        }
    }

    #endregion
}
