/*
 * Holds the performances underway and steps each one every frame. When LumpUpdate returns a
 * non-negative value, the performance is marked Completed, its Next performances are handed to
 * Lump with the same actors, and it is removed from the list.
 */
using UnityEngine;
using System.Collections.Generic;

#region PerformanceManager Class

public class PerformanceManager
{
    #region Member Data

    private List<Performance> _currentPerformances = new List<Performance>();
    #endregion

    
    // 思 III 皿 器 Getters/Setters
    public int NumberOfPerformances {
        get {
            return _currentPerformances.Count;
        }
    }
    
    // 思 III 皿 器 Public methods
    public void ClearAllPerformances()
    {
        _currentPerformances.Clear();
    }
    // This method adds a peformance to the pile to be performed.
    public void AddPerformance(Performance performance, Dictionary<string, Entity> actors)
    {
        // Init runs before the performance joins the list, so Actors is already set at its first
        // LumpUpdate.
        performance.Init(actors);
        _currentPerformances.Add(performance);
        Lump.PerformanceLog("Performance added: " + performance);
    }
    
    public float Update(float timePassed)
    {
        float timeLeft = timePassed;    
        for(int i = 0; i < _currentPerformances.Count; i++) {
            // Every performance gets the full frame time, not what an earlier one left over; the
            // method returns only the last result.
            timeLeft = _currentPerformances[i].LumpUpdate(timePassed);
            // The count check covers a performance that cleared this list during its own update.
            if(timeLeft >= 0.0f && i < _currentPerformances.Count) {
                Lump.PerformanceLog("Performance ended: " + _currentPerformances[i]);
                _currentPerformances[i].Completed = true;

                // Non-beat Next performances are appended to this list, so this same loop steps
                // them later in the same frame.
                foreach(Performance next in _currentPerformances[i].Next) {
                    Lump.AddPerformance(next, _currentPerformances[i].Actors);
                }

                _currentPerformances.RemoveAt(i);
                // Stepping back keeps the item that shifted into slot i from being skipped.
                i--;
            }
        }

        return timeLeft;
    }
}

#endregion
