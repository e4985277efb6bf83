using UnityEngine;

public abstract class ShuEvent : MonoBehaviour
{
    // This event should return true if it's over and got discarded, and false if it didn't
    public abstract bool OnGameInit();

    /// <summary>
    /// Trigger runs only after ConditionsMet returns true. An AutoRepeat event stays waiting after
    /// it fires.
    /// </summary>
    public abstract bool ConditionsMet();
    public abstract void Trigger();
    public abstract bool AutoRepeat { get; }
}
