using UnityEngine;
using System.Collections.Generic;

#region BeatManager Class

public class BeatManager
{
    #region Member Data

    private List<BeatRoot> _heapedBeats = new List<BeatRoot>();
    private List<BeatRoot> _engagedBeats = new List<BeatRoot>();
    #endregion

    // 思 III 皿 器 Getters/Setters
    public int NumberOfBeatsOnHeap {
        get {
            return _heapedBeats.Count;
        }
    }

    // 思 III 皿 器 Public methods
    public bool IsBeatHeaped(BeatRoot beat)
    {
        return _heapedBeats.Contains(beat);
    }

    public bool IsBeatEngaged(BeatRoot beat)
    {
        return _engagedBeats.Contains(beat);
    }

    public void AddBeatToHeap(BeatRoot beat)
    {
        // A beat waits on the heap once, however often it is added.
        if(!_heapedBeats.Contains(beat)) {
            _heapedBeats.Add(beat);
            Lump.BeatLog("Beat heaped: " + beat);
        }
    }

    public void ClearAllBeatsFromHeap()
    {
        _heapedBeats.Clear();
    }

    /// <summary>
    /// Ends the engaged beats whose performances have all ended, then engages each heaped beat that can
    /// cast its roles so that its conditions hold, and hands its performances to the Lump with that cast.
    /// </summary>
    public void Update(float timePassed)
    {
        for(int i = 0; i < _engagedBeats.Count; i++) {
            // Cleared performances never end, so with none underway every engaged beat is over.
            if(Lump.NumberOfPerformancesUnderway == 0 || PerformancesCompleted(_engagedBeats[i], false)) {
                Lump.BeatLog("Beat ended: " + _engagedBeats[i]);
                _engagedBeats[i].Completed = true;
                _engagedBeats.RemoveAt(i);
                i--;
            }
        }

        // Beats heaped while engaging (a beat in a Next list) are tried in this same loop.
        for(int i = 0; i < _heapedBeats.Count; i++) {
            BeatRoot beat = _heapedBeats[i];
            Dictionary<string, Entity> actors = new Dictionary<string, Entity>();
            if(beat.owningEntity != null) {
                if(!IsFree(beat.owningEntity)) {
                    continue;
                }
                actors.Add("me", beat.owningEntity);
            }

            if(CastRoles(beat as Beat, 0, actors)) {
                _heapedBeats.RemoveAt(i);
                i--;
                Engage(beat, actors);
            }
        }
    }

    // 思 III 皿 器 Internal methods
    private void Engage(BeatRoot beat, Dictionary<string, Entity> actors)
    {
        foreach(KeyValuePair<string, Entity> actor in actors) {
            Lump.CastingLog(beat + ": " + actor.Key + " is " + actor.Value);
            // An Entity cast in two roles takes the beat once.
            if(actor.Value.BeatEngagedIn != beat) {
                actor.Value.BeatEngagedIn = beat;
            }
        }

        // Reset only now: a beat played before stays Completed until its actors have taken it again.
        beat.Completed = false;
        PerformancesCompleted(beat, true);
        _engagedBeats.Add(beat);
        Lump.BeatLog("Beat engaged: " + beat);

        foreach(Performance performance in beat.Next) {
            Lump.AddPerformance(performance, actors);
        }
    }

    /// <summary>
    /// Casts the roles from index role on, each from the free Entities with the role's tag in turn, until the
    /// beat's conditions hold for the whole cast. A bare BeatRoot has no roles and no conditions.
    /// </summary>
    private bool CastRoles(Beat beat, int role, Dictionary<string, Entity> actors)
    {
        if(beat == null) {
            return true;
        }

        if(role == beat.Roles.Count) {
            foreach(Condition condition in beat.Conditions) {
                if(!condition.Evaluate(actors)) {
                    return false;
                }
            }
            return true;
        }

        List<Entity> candidates;
        try {
            candidates = Entity.GetEntitiesByTag(beat.RoleTags[role]);
        } catch(System.Exception) {
            // No Entity has carried the tag yet.
            return false;
        }

        foreach(Entity candidate in candidates) {
            if(IsFree(candidate)) {
                actors[beat.Roles[role]] = candidate;
                if(CastRoles(beat, role + 1, actors)) {
                    return true;
                }
            }
        }

        actors.Remove(beat.Roles[role]);
        return false;
    }

    private static bool IsFree(Entity entity)
    {
        return entity.BeatEngagedIn == null || entity.BeatEngagedIn.Completed;
    }

    /// <summary>
    /// Walks the beat's own performances down their Next lists, but not into the beats that follow it
    /// (those are beats of their own): resets them when asked, and tells whether all have ended.
    /// </summary>
    private static bool PerformancesCompleted(Performance performance, bool reset)
    {
        bool completed = true;
        foreach(Performance next in performance.Next) {
            if(next is Beat) {
                continue;
            }
            if(reset) {
                next.Completed = false;
            }
            completed = PerformancesCompleted(next, reset) && next.Completed && completed;
        }
        return completed;
    }
}

#endregion
