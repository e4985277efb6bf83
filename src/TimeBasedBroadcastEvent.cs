/*
 * Sets the music target song when the clock hour falls inside a configured window, then queues its
 * follow-up events so they can fire when their own windows arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeBasedBroadcastEvent : ShuEvent
{
    public int hourStart;
    public int hourEnd;

    public string quickStartBroadcast;
    public string normalStartBroadcast;

    public MusicController.TargetSong targetSong;
    public List<TimeBasedBroadcastEvent> nextEvents;

    private bool crossesMidnight;

    private string eventToUse;

    public override bool OnGameInit()
    {
        // This must be set before ConditionsMet runs. For example, start 22 and end 6 cross
        // midnight and match hours 22–23 and 0–5, start 6 and end 18 match hours 6–17, and equal
        // hours never match.
        crossesMidnight = hourEnd < hourStart;
        if (ConditionsMet())
        {//if the conditions are met we want the special quickstart broadcast
            // The hour is already inside the window at launch, so the quick-start name is used for
            // the first trigger only, because Trigger resets it.
            eventToUse = quickStartBroadcast;
        }
        else
        {
            eventToUse = normalStartBroadcast;
        }

        return false;
    }

    public override bool ConditionsMet()
    {
        return (!crossesMidnight && TimeController.GetTime().Hour >= hourStart && TimeController.GetTime().Hour < hourEnd) ||
                (crossesMidnight && (TimeController.GetTime().Hour >= hourStart || TimeController.GetTime().Hour < hourEnd));
    }

    public override void Trigger()
    {
        MusicController.targetSong = targetSong;
        Debug.Log(eventToUse + " " + MusicController.targetSong);
        eventToUse = normalStartBroadcast;
        foreach (var ev in nextEvents)
        {
            ShuEventManager.QueueEvent(ev);
        }
    }

    public override bool AutoRepeat
    {
        get { return false; }
    }
}
