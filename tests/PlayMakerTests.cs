using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The PlayMaker stand-in running the game's own actions, and events the game's scripts send to FSMs.
public class PlayMakerTests
{
    static PlayMakerFSM NewFsm(GameObject go, string start, string eventName, string target)
    {
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState(start);
        fsm.Fsm.AddState(target);
        fsm.Fsm.AddTransition(start, eventName, target);
        return fsm;
    }

    [Fact]
    public void ButtonBroadcastReachesEveryEnabledFsm()
    {
        Host.Reset();
        PlayMakerFSM menu = NewFsm(new GameObject("Dialogue Menu"), "Hidden", "Dialogue Menu Show", "Shown");
        PlayMakerFSM other = NewFsm(new GameObject("Busy Menu"), "Hidden", "Dialogue Menu Show", "Shown");
        GameObject button = new GameObject("Talk Button");
        button.AddComponent<ButtonFSMBroadcast>().messageName = "Dialogue Menu Show";
        Host.Frame();
        other.enabled = false;

        button.SendMessage("OnClick");

        Assert.Equal("Shown", menu.ActiveStateName);
        Assert.Equal("Hidden", other.ActiveStateName);
    }
}
