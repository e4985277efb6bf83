/*
 * Checks the purchase catalogue that IAPDatabase loads: the first entry's fields as parsed from
 * the text file, that no entry starts purchased or with a plant unlocked, and that blank lines
 * yield no entry.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The in-app purchase catalogue: read from Assets/Resources; no store is contacted and nothing is unlocked.
public class StoreTests
{
    [Fact]
    public void CatalogueIsReadFromItsTabSeparatedFileWithNothingUnlocked()
    {
        IAPEntry first = IAPDatabase.Entries[0];

        Assert.Equal(1, first.Number);
        Assert.Equal(0.99f, first.Cost);
        Assert.Equal("A meteorite with four new plants.", first.Description);
        Assert.Equal("Meteorite 1", first.MeteorImg);
        Assert.Equal("Land Plant 04", first.Plant4Img);
        Assert.All(IAPDatabase.Entries, e => Assert.False(e.IsPlant1Unlocked || e.IsPlant2Unlocked || e.IsPlant3Unlocked || e.IsPlant4Unlocked || e.numOfTimesPurchased > 0));
    }

    [Fact]
    public void EmptyLinesOfTheCatalogueAreSkipped()
    {
        string[] lines = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Assets", "Resources", "IAPDatabase.txt")).Split('\r', '\n');

        Assert.Contains("", lines);
        // Every non-empty line but one becomes an entry, so a blank line counted as an entry would
        // break this equality.
        Assert.Equal(lines.Count(l => l.Length > 0) - 1, IAPDatabase.Entries.Count);
    }
}
