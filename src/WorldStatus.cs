/*
 * Holds one status entry per cell, loads and saves the entries as tab-separated text under the
 * persistent data path, and lets callers drain moisture from a cell and its neighbours. The
 * constructor fills default entries, overlays the saved file if one exists, then builds the cell
 * manager on this instance and pushes currentTime to TimeController, and UpdateStatus forwards to
 * that manager. The file has one line per field, made of the field name followed by one value per
 * cell in index order, plus one line per flower slot and a single-value WaterLevel line.
 */
using System;
using System.IO;
using UnityEngine;

#pragma warning disable 219

// Tracks the plant status for the world - the cell plant status, time stamp and scale of each plant, etc.
public class WorldStatus
{
    /// <summary>
    /// Its length is NumCells, and the constructor fills every slot before loading, so no entry is
    /// null.
    /// </summary>
    public WorldCellStatus[] CellStatus { get; private set; }
    public int NumCells { get; private set; }
    /// <summary>
    /// True only when the file opened, and parse errors inside the file still leave it true.
    /// </summary>
    public bool WasLoaded { get; private set; }

    /// <summary>
    /// The start of the clock handed to TimeController at construction; the file format never
    /// stores or restores it.
    /// </summary>
    public DateTime currentTime = new DateTime(1963, 11, 23, 10, 0, 0);
    public float WaterLevel { get; set; }
	
	/// <summary>
	/// Built after loading, so it receives this instance with the file values already in place.
	/// </summary>
	WorldCellStatusManager cellStatusManager;

    public WorldStatus(int numCells, string worldName)
    {
        NumCells = numCells;
        CellStatus = new WorldCellStatus[numCells];
        // Fresh entries are created first, so any fields or cells the file lacks keep their
        // defaults.
        for (int i = 0; i < NumCells; ++i)
        {
            CellStatus[i] = new WorldCellStatus();
        }
        WasLoaded = LoadFromFile(worldName);
        cellStatusManager = new WorldCellStatusManager(this);
        TimeController.SetCurrentTime(currentTime);
    }

    /// <summary>
    /// Returns the shortest distance between two cells going either way round. With NumCells 10,
    /// going from 1 to 9 gives a direct gap of 8, which exceeds 5, so the result is 10 - 8 = 2.
    /// Because the halving uses integer division, with 9 cells a gap of 5 becomes 4.
    /// </summary>
    public int DiffBetweenCells(int fro, int to)
    {
        int ret = Mathf.Abs(to - fro);
        if (ret > NumCells / 2) ret = NumCells - ret;
        return ret;
    }

    /// <summary>
    /// Maps any index into 0..NumCells-1, and NumCells must be positive or the modulo throws. With
    /// 10 cells, 23 becomes 3 and -3 becomes 7.
    /// </summary>
    public int WrapCellIndex(int cellIndex)
    {
        if (cellIndex >= NumCells)
        {
            cellIndex = cellIndex % NumCells;
        }
        else if (cellIndex < 0)
        {
            // In C# the % operator keeps the sign, so -3 % 10 is -3 and adding NumCells makes it
            // 7. For -10 the sum is 10, and the outer % turns that back into 0.
            cellIndex = (NumCells + (cellIndex % NumCells)) % NumCells;
        }
        return cellIndex;
    }

    public void UpdateStatus()
    {
        cellStatusManager.DoUpdate();
    }

    /// <summary>
    /// Returns false only when the file cannot be opened, while bad values are logged and skipped,
    /// leaving those cells at their previous values.
    /// </summary>
    bool LoadFromFile(string worldName)
    {
        Stream worldFileStream;
        StreamReader worldFileReader;

        try
        {
            worldFileStream = File.Open(Application.persistentDataPath + "/" + worldName + ".worldstatus",
                                     FileMode.Open, FileAccess.Read);
            worldFileReader = new StreamReader(worldFileStream);
        }
        catch (Exception)
        {
            return false;
        }

        // Fields are tab-separated, so a line without a tab splits into one part and is skipped.
        char[] delims = { '\t' };
        while (!worldFileReader.EndOfStream)
        {
            string line = worldFileReader.ReadLine();
            string[] stuff = line.Split(delims);
            if (stuff.Length > 1)
            {
                string fieldName = stuff[0];

                int flowerIndex = -1;
                // Flower lines carry their slot number after the name, so PlantFlowerMaturity2
                // sets flowerIndex to 2. A suffix that fails to parse leaves -1, which the range
                // check below rejects.
                if (fieldName.Contains("PlantFlowerMaturity"))
                {
                    string substr = fieldName.Replace("PlantFlowerMaturity", string.Empty);
                    fieldName = "PlantFlowerMaturity";
                    try
                    {
                        flowerIndex = Int32.Parse(substr);
                    }
                    catch (FormatException)
                    {
                        Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                    }
                }

                // Column n holds cell n - 1. Columns past NumCells are ignored and cells past the
                // last column keep their values, so a file saved with a different cell count still
                // loads.
                for (int n = 1; n < stuff.Length && n < NumCells + 1; ++n)
                {
                    switch (fieldName)
                    {
                    case "IsReserved":
                        try
                        {
                            CellStatus[n - 1].IsReserved = bool.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    // Nutrition is the name SaveToFile gives the Moisture column, so the value is
                    // read back into Moisture.
                    case "Nutrition":
                        try
                        {
                            CellStatus[n - 1].Moisture = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "FromWaterLevel":
                        try
                        {
                            CellStatus[n - 1].FromWaterLevel = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "CellSteepness":
                        try
                        {
                            CellStatus[n - 1].CellSteepness = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "CellHeight":
                        try
                        {
                            CellStatus[n - 1].CellHeight = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    // SaveToFile writes this line but it is not read back, so positions are never
                    // restored from the file.
                    case "CellPosition":
                        break;
                    case "PlantType":
                        try
                        {
                            // Guid parsing throws FormatException on malformed text, which is
                            // caught in the same way as for the numeric fields.
                            CellStatus[n - 1].PlantType = new Guid(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "PlantScale":
                        try
                        {
                            CellStatus[n - 1].PlantScale = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "PlantAge":
                        try
                        {
                            CellStatus[n - 1].PlantAge = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "PlantHealth":
                        try
                        {
                            CellStatus[n - 1].PlantHealth = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "PlantDying":
                        try
                        {
                            CellStatus[n - 1].PlantDying = bool.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "PlantDead":
                        try
                        {
                            CellStatus[n - 1].PlantDead = bool.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "SeedType":
                        try
                        {
                            CellStatus[n - 1].SeedType = new Guid(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "SeedIsInStasis":
                        try
                        {
                            CellStatus[n - 1].SeedIsInStasis = bool.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "LastTimeStamp":
                        try
                        {
                            // Parsed with the current culture, the same culture that SaveToFile's
                            // ToString uses, and the float fields round-trip in the same way.
                            CellStatus[n - 1].LastTimeStamp = DateTime.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    case "PlantFlowerMaturity":
                        // Uses the same bound as the save loop, so every slot that is written can
                        // be read back.
                        if (flowerIndex >= 0 && flowerIndex < PlantBudFlower.MAX_FLOWERS_PER_PLANT)
                        {
                            try
                            {
                                CellStatus[n - 1].PlantFlowerMaturity[flowerIndex] = Single.Parse(stuff[n]);
                            }
                            catch (FormatException)
                            {
                                Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                            }
                        }
                        else
                        {
                            Debug.LogWarning("Flower " + flowerIndex + " is out of range.");
                        }
                        break;
                    // Not a cell field: this line holds one value, and if it has more columns the
                    // last parsed one wins.
                    case "WaterLevel":
                        try
                        {
                            WaterLevel = Single.Parse(stuff[n]);
                        }
                        catch (FormatException)
                        {
                            Debug.LogWarning("Failed to parse data on line '" + line + "'.");
                        }
                        break;
                    // Reached once per value column, so an unknown field logs one warning for each
                    // column.
                    default:
                        Debug.LogWarning("Unknown field name in world status file: " + fieldName);
                        break;
                    }
                }
            }
        }
        worldFileReader.Close();
        worldFileStream.Close();
        return true;
    }

    /// <summary>
    /// Writes every field of every cell with FileMode.Create, which replaces any earlier file of
    /// that name, and an empty name logs a message and writes nothing.
    /// </summary>
    public void SaveToFile(string worldName)
    {
        if (worldName.Length > 0)
        {
            string path = Application.persistentDataPath + "/" + worldName + ".worldstatus";
            Stream worldFileStream = File.Open(path, FileMode.Create, FileAccess.Write);
            StreamWriter worldFileWriter = new StreamWriter(worldFileStream);

            string line = "Nutrition";
            // Each value gets a leading tab, so with two cells the line reads name, tab, v0, tab,
            // v1, which matches the split in LoadFromFile.
            foreach (var x in CellStatus)
            {
                line += "\t" + x.Moisture.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "IsReserved";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.IsReserved.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "FromWaterLevel";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.FromWaterLevel.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "CellSteepness";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.CellSteepness.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "CellHeight";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.CellHeight.ToString();
            }
            worldFileWriter.WriteLine(line);

            // Written for every cell, although LoadFromFile skips this line.
            line = "CellPosition";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.CellPosition.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "PlantType";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.PlantType.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "PlantScale";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.PlantScale.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "PlantAge";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.PlantAge.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "PlantHealth";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.PlantHealth.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "PlantDying";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.PlantDying.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "PlantDead";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.PlantDead.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "LastTimeStamp";
            foreach (var x in CellStatus)
            {
                // Uses the default ToString, which DateTime.Parse reads back under the same
                // culture.
                line += "\t" + x.LastTimeStamp.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "SeedType";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.SeedType.ToString();
            }
            worldFileWriter.WriteLine(line);

            line = "SeedIsInStasis";
            foreach (var x in CellStatus)
            {
                line += "\t" + x.SeedIsInStasis.ToString();
            }
            worldFileWriter.WriteLine(line);

            // One slot per flower a plant holds, matching the flowerIndex check in LoadFromFile.
            for (int n = 0; n < PlantBudFlower.MAX_FLOWERS_PER_PLANT; ++n)
            {
                // The slot number is appended to the name, giving PlantFlowerMaturity0,
                // PlantFlowerMaturity1 and so on, and LoadFromFile splits the number off again.
                line = "PlantFlowerMaturity" + n;
                foreach (var x in CellStatus)
                {
                    line += "\t" + x.PlantFlowerMaturity[n].ToString();
                }
                worldFileWriter.WriteLine(line);
            }

            // WaterLevel belongs to the whole world, so this line carries a single value.
            line = "WaterLevel";
            line += "\t" + WaterLevel.ToString();
            worldFileWriter.WriteLine(line);

            // Closing the writer first flushes its buffered text into the stream.
            worldFileWriter.Close();
            worldFileStream.Close();
        }
        else
        {
            Debug.Log("Can't save a world with no name.");
        }
    }

    /// <summary>
    /// Draws up to amount of moisture from the cell and from each cell up to lateralSteps away on
    /// both sides, never pushing a cell below zero, and returns the total drawn. With amount 1,
    /// lateralSteps 1 and moistures 0.5, 2 and 1 at cell-1, cell and cell+1, it takes 1 + 1 + 0.5 =
    /// 2.5 and leaves 0, 1 and 0. A negative lateralSteps skips the loop and returns 0.
    /// </summary>
    public float SoakUpNutrition(float amount, int cell, int lateralSteps)
    {
        float retVal = 0f;
        for (int step = 0; step <= lateralSteps; ++step)
        {
            // Take X units of water from cell "cell+step"
            int testIndex = WrapCellIndex(cell + step);
            // Min credits only what the cell actually holds, so a dry cell adds nothing.
            retVal += Mathf.Min(CellStatus[testIndex].Moisture, amount);
            CellStatus[testIndex].Moisture = Mathf.Max(0, (CellStatus[testIndex].Moisture - amount));

            // Skipped at step 0 so that the centre cell is drawn from only once. When 2 *
            // lateralSteps + 1 exceeds NumCells, the wrapped indices repeat and those cells are
            // drawn from again.
            if (step > 0)
            {
                // Do the same for cell "cell-step"
                testIndex = WrapCellIndex(cell - step);
                retVal += Mathf.Min(CellStatus[testIndex].Moisture, amount);
                CellStatus[testIndex].Moisture = Mathf.Max(0, (CellStatus[testIndex].Moisture - amount));
            }
        }
        return retVal;
    }
}
