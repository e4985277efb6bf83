/*
 * Parses one tab-separated database line into an entry: an integer number, a float cost, a
 * description and four image names, each trimmed. The unlock flags and purchase count are not read
 * from the line, so they start as false and zero.
 */
using UnityEngine;
using System;

public class IAPEntry
{
	const int expectedFieldCount = 8;
	
	public IAPEntry(string sourceString)
	{
		string[] fields = sourceString.Split('\t'); 
		// A line with too few fields only has its fields logged; the indexing below then throws
		// IndexOutOfRangeException.
		if(fields.Length < expectedFieldCount)
		{
			foreach(string s in fields)
			{
				Debug.Log(s); 
			}
		}
		
		Number = int.Parse(fields[0].Trim());
		Cost = float.Parse(fields[1].Trim());
		Description = fields[2].Trim(); 
		MeteorImg = fields[3].Trim(); 
		Plant1Img = fields[4].Trim(); 
		Plant2Img = fields[5].Trim(); 
		Plant3Img = fields[6].Trim(); 
		Plant4Img = fields[7].Trim(); 
	}
	
	public int Number { get; set; }
	public float Cost { get; set; }
	public string Description { get; set; }
	public string MeteorImg { get; set; }
	public string Plant1Img { get; set; }
	public string Plant2Img { get; set; }
	public string Plant3Img { get; set; }
	public string Plant4Img { get; set; }
	public bool IsPlant1Unlocked { get; set; }
	public bool IsPlant2Unlocked { get; set; }
	public bool IsPlant3Unlocked { get; set; }
	public bool IsPlant4Unlocked { get; set; }
	public int numOfTimesPurchased { get; set; }
}
