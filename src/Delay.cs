using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Delay")]
public class Delay : Performance
{
    public float TimeDelay;
    private float _timeDelayCounter;
    
    public Delay(float timeDelay)
    {
        TimeDelay = timeDelay;
    }
    
    public override void Init(Dictionary<string, Entity> actors)
    {
        base.Init(actors);
        // The counter is reset in Init, so reusing the performance restarts the full delay.
        _timeDelayCounter = TimeDelay;
    }
    
    public override float LumpUpdate(float timePassed)
    {
        // For example, with TimeDelay 0.5 and frames of 0.3, the counter goes to 0.2 and then to
        // -0.1, and 0.1 is returned as the overshoot.
        _timeDelayCounter -= timePassed;
        // -1 means still running. 0 or more is the time left over after finishing.
        if(_timeDelayCounter <= 0.0f) {
            // Return how much time is remaining in the update
            return -_timeDelayCounter;
        }
        
        // Otherwise, tell the Beat Manager that this is still running.
        return -1.0f;
    }
}
