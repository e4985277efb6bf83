using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Shu game save, holds save-specific save data for Shu's state.
/// </summary>
public class ShuStateSaveData {

	private static ShuStateSaveData myShuStateSaveData;

	/// <summary>
	/// Loads lazily on first read. Assigning null forces a reload from disk on the next read.
	/// </summary>
	public static ShuStateSaveData MyShuStateSaveData {
		get {
			if (myShuStateSaveData == null)
				myShuStateSaveData = Load();
			
			return myShuStateSaveData;
		}
		set {
			myShuStateSaveData = value;
		}
	}
	
	public static string ShuSaveDirectory {
		get {
			return Application.persistentDataPath;
		}
	}

	/// <summary>
	/// Zero when no save file exists yet.
	/// </summary>
	public float TailSeedSize;
	
	/// <summary>
	/// Save this ShuStateSaveData to disk.
	/// </summary>
	public void Save () { 
		string directory = ShuStateSaveData.ShuSaveDirectory;
		// make sure directory exists
		if (!Directory.Exists(directory))
			Directory.CreateDirectory(directory);
		
		// This path must match the one in Load, or saves are never read back.
		string filename = directory + "/ShuStateSaveData.xml";
		
		SaveAs(filename);
	}

	/// <summary>
	/// Saves this ShuStateSaveData as a file on the disk.
	/// </summary>
	/// <param name='filename'>
	/// Where to save the file to.
	/// </param>
	private void SaveAs (string filename) {
		XmlSerializer serializer = new XmlSerializer(this.GetType());
		try
		{
		    // FileMode.Create truncates any existing save before writing.
		    FileStream fileStream = File.Open(filename, FileMode.Create, FileAccess.Write);
		    StreamWriter writer = new StreamWriter(fileStream);
		    serializer.Serialize(writer, this);
		    writer.Close();
		    fileStream.Close();
		}
		catch(IOException e)
		{
		    Debug.LogError("Failed saving file " + filename + "\n" + e.ToString());
		}
	}
	
	/// <summary>
	/// Load ShuStateSaveData from disk.
	/// </summary>
	/// <returns>
	/// A new ShuStateSaveData instance containing the loaded data.
	/// </returns>
	public static ShuStateSaveData Load () {
		ShuStateSaveData loadedData = LoadFromFile(ShuSaveDirectory + "/ShuStateSaveData.xml");
		
		return loadedData;
	}
	
	/// <summary>
	/// Loads a ShuStateSaveData object from file.
	/// </summary>
	/// <returns>
	/// A new ShuStateSaveData instance containing the data from the file.
	/// </returns>
	/// <param name='filename'>
	/// The location of the file to load from.
	/// </param>
	private static ShuStateSaveData LoadFromFile (string filename) {
		XmlSerializer serializer = new XmlSerializer(typeof(ShuStateSaveData));
		try
		{
		    using FileStream fileStream = File.Open(filename, FileMode.Open, FileAccess.Read);
		    StreamReader reader = new StreamReader(fileStream);
	        
		    ShuStateSaveData savedData = (ShuStateSaveData)serializer.Deserialize(reader);
		    reader.Close();
		    fileStream.Close();
		    return savedData;
		}
		catch (FileNotFoundException)
		{
			Debug.Log("No Shu state save data. Creating a new file.");
			return new ShuStateSaveData();
		}
		catch(Exception e)
		{
		    Debug.LogError("Error when trying to open Shu state save data.\n" + e.ToString());
			return new ShuStateSaveData();
		}
	}

}
