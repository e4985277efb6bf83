/*
 * Runs the scene's ShuEvents. On the first Update it asks each event whether it is already
 * finished and keeps the rest in a waiting list. After that, each frame it triggers every waiting
 * event whose conditions hold, and events that do not repeat leave the list after firing. The
 * static methods reach the last instance whose Start ran and do nothing before then.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShuEventManager : MonoBehaviour
{
    private static ShuEventManager singletonEventManager;

    protected List<ShuEvent> waitingEvents = new List<ShuEvent>();
    public ShuEvent[] Events;

    //Event Managers are almost supposed to be singletons, so there should only be one instance active
    public static void QueueEvent(ShuEvent ev)
    {
        if (singletonEventManager == null)
        {
            return;
        }
        // Duplicates are ignored, which the single removal in Update relies on.
        if (!singletonEventManager.waitingEvents.Contains(ev))
        {
            singletonEventManager.waitingEvents.Add(ev);
        }
    }
    
    public static void ForceReInit()
    {
        if (singletonEventManager == null)
        {
            return;
        }
        singletonEventManager.Init();
    }

    void Start()
    {
        singletonEventManager = this;
    }

    private bool inited;
    
    private void Init()
    {
        // Clearing first lets ForceReInit rebuild the list from scratch.
        waitingEvents.Clear();
        
        for (int i = 0; i < Events.Length; i++)
        {
            if (!Events[i].OnGameInit())
            {
                waitingEvents.Add(Events[i]);
            }
        }
        
        inited = true;
    }

    void Update()
    {
        if (!inited)
        {
            Init();
        }
        
        for (int i = 0; i < waitingEvents.Count; i++)
        {
            if (waitingEvents[i].ConditionsMet())
            {
                waitingEvents[i].Trigger();

                if (!waitingEvents[i].AutoRepeat)
                {
                    waitingEvents.RemoveAt(i); //assuming events are only going to be in there once
                    // Steps back so the element that shifted into slot i is not skipped. Events
                    // queued during Trigger are appended and still checked this frame, because
                    // Count is read again on each pass.
                    i--;
                }
            }
        }
    }
}
