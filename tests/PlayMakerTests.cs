using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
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
    public void TitleFadesInHoldsFadesOutThenFinishes()
    {
        Host.Reset();
        GameObject title = new GameObject("Title Label");
        UILabel label = title.AddComponent<UILabel>();
        NGUIFadeTextInAndOut fade = new NGUIFadeTextInAndOut { fadeInTime = 1f, displayTime = 1f, fadeOutTime = 1f };
        fade.labelObj.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
        fade.labelObj.GameObject.Value = title;
        PlayMakerFSM fsm = new GameObject("Intro").AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Show Title", fade);
        fsm.Fsm.AddState("Title Done");
        fsm.Fsm.AddTransition("Show Title", "FINISHED", "Title Done");

        Host.RunSeconds(0.5f);
        Assert.Equal(0.5f, label.alpha, 1);
        Host.RunSeconds(1f);
        Assert.True(label.alpha >= 1f);
        Assert.False(fade.Finished);
        Assert.Equal("Show Title", fsm.ActiveStateName);
        Host.RunSeconds(1.7f);

        Assert.True(fade.Finished);
        Assert.True(label.alpha <= 0f);
        Assert.Equal("Title Done", fsm.ActiveStateName);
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
