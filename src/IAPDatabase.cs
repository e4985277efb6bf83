/*
 * Lazily loads the IAP entries from the IAPDatabase text resource the first time Entries is read,
 * turning each non-empty line after the first into an IAPEntry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class IAPDatabase
{
	const string databaseFile = "IAPDatabase";
	
	private static List<IAPEntry> entries;
	public static List<IAPEntry> Entries
	{
		get
		{
			EnsureLoaded();
			
			return entries; 
		}
	}
	
	static bool isLoaded = false; 
	
	static void EnsureLoaded()
	{
		if(!isLoaded)
		{
			Load(); 
		}
	}
	
	static void Load()
	{
		IAPDatabase.entries = new List<IAPEntry>();
		
		TextAsset databaseFile = Resources.Load(IAPDatabase.databaseFile) as TextAsset;
        // Splitting on CR and LF separately leaves empty strings for CRLF endings, which the
        // length check skips; index 0 is treated as a header and skipped.
        char[] delimiter = { '\r', '\n' };
		string[] splitByLine = databaseFile.text.Split(delimiter);
		
		for(int i = 1; i < splitByLine.Length; i++)
		{
			if(splitByLine[i].Length > 0)
			{
				IAPEntry newEntry = new IAPEntry(splitByLine[i]); 
				IAPDatabase.entries.Add(newEntry);
			}
		}
		
		IAPDatabase.isLoaded = true; 
	}

}
