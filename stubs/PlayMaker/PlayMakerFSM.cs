// Stand-in for PlayMaker's PlayMakerFSM: the component that runs a state machine (HutongGames.PlayMaker.Fsm) on
// its game object, and hands events sent to it, or broadcast to every FSM in the scene, to the machine.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField]
    Fsm fsm = new Fsm();

    public Fsm Fsm
    {
        get { return fsm; }
    }

    public FsmVariables FsmVariables
    {
        get { return fsm.Variables; }
    }

    public string ActiveStateName
    {
        get { return fsm.ActiveStateName; }
    }

    public static void BroadcastEvent(string fsmEventName)
    {
        foreach (PlayMakerFSM playMakerFsm in FindObjectsOfType<PlayMakerFSM>()) playMakerFsm.SendEvent(fsmEventName);
    }

    public void SendEvent(string eventName)
    {
        if (enabled) fsm.Event(eventName);
    }

    void Start()
    {
        fsm.Start(this);
    }

    void Update()
    {
        fsm.Update();
    }
}
