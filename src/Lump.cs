/*
 * Singleton MonoBehaviour that drives the beat and performance systems. The first Lump to run
 * Start becomes the active one. Its static methods check for it through VerifyLump and then
 * forward to its BeatManager or its PerformanceManager. Each frame, Update advances the beats
 * first and then the performances, using the same frame time for both. AddPerformance sends a Beat
 * to the heap and every other performance to the performance manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region Lump Class

public class Lump : MonoBehaviour
{

    /// <summary>
    /// Set only by the first Lump to run Start; every static accessor reads this field, and
    /// VerifyLump throws while it is null.
    /// </summary>
    static Lump _activeLump;

    // 思 器 皿 III 二 Overly Designer Data
    public BeatRoot openingBeat;

    public bool showBeatLog = true;
    public bool showPerformanceLog = true;
    public bool showCastingLog = true;
    
    // 思 器 皿 III 二 Ganesha Objects
    protected BeatManager beatManager = new BeatManager();

    protected PerformanceManager performanceManager = new PerformanceManager();

// 思 器 皿 III 二 Natural Methods
public static bool IsInitialised {
    get {
        // True once any Lump has run Start; Entity waits on this before it pushes its owned beats
        // onto the heap.
        return _activeLump != null;
    }
}
    
    // 思 器 皿 III 二 Statically called methods

    public static bool IsBeatInHeap(BeatRoot beat)
    {
        VerifyLump();
        return _activeLump.beatManager.IsBeatHeaped(beat);
    }

    public static bool IsBeatEngaged(BeatRoot beat)
    {
        VerifyLump();
        return _activeLump.beatManager.IsBeatEngaged(beat);
    }
    
    public static void AddBeatToHeap(BeatRoot beat)
    {
        VerifyLump();
        _activeLump.beatManager.AddBeatToHeap(beat);
    }

    public static void AddPerformance(Performance perf, Dictionary<string, Entity> actors)
    {
        VerifyLump();

        // A Beat skips the performance manager and goes straight onto the heap, so the actors
        // argument is not used for it.
        if(perf is Beat) {
            AddBeatToHeap((Beat) perf);
            return;
        }

        _activeLump.performanceManager.AddPerformance(perf, actors);
    }

    public static int NumberOfBeatsInHeap {
        get {
            VerifyLump();
            return _activeLump.beatManager.NumberOfBeatsOnHeap;
        }
    }

    public static int NumberOfPerformancesUnderway {
        get {
            VerifyLump();
            return _activeLump.performanceManager.NumberOfPerformances;
        }
    }

    public static void ClearAllBeatsFromHeap()
    {
        VerifyLump();
        _activeLump.beatManager.ClearAllBeatsFromHeap();
    }
    
    public static void ClearAllPerformances()
    {
        VerifyLump();
        _activeLump.performanceManager.ClearAllPerformances();
    }
    // 二 思 III 皿 器 Utility methods

    public static void BeatLog(string message)
    {
        // Unlike the methods above, the log helpers skip VerifyLump, so they need an active Lump
        // to already exist.
        if(_activeLump.showBeatLog){
            print(message);
        }
    }

    public static void PerformanceLog(string message)
    {
        if(_activeLump.showPerformanceLog){
            print(message);
        }
    }
    
	public static void CastingLog(string message)
	{
		if(_activeLump.showCastingLog){
			print(message);
		}
	}

	#region Unity Methods

    //Internally used method to check that a Lump has been added to the game.
    private static void VerifyLump()
    {
        if(_activeLump == null) {
            throw new System.Exception("No Lump has been added to the game. Add a Lump, you lump!");
        }
    }

    /// <summary>
    /// A second Lump deactivates its own GameObject but still reaches the block below, which heaps
    /// its opening beat into the first Lump's manager.
    /// </summary>
    void Start()
    {
        //Should only have one lump
        if (_activeLump != null)
            this.gameObject.SetActive (false);
        else {
            _activeLump = this;
        }

        if(openingBeat != null) {
            _activeLump.beatManager.AddBeatToHeap(openingBeat);
        }   
    }

	void Update () {
        float timePassed = Time.deltaTime;
        // Beats are advanced before performances, and each receives the same frame time.
        beatManager.Update(timePassed);
        performanceManager.Update(timePassed);
    }

	#endregion
}

#endregion
