/*
 * Each test resets the Host, builds GameObjects carrying PlayMakerFSM components whose states,
 * transitions and variables are added in code, and advances simulated time with Host.Frame, Frames
 * or RunSeconds. It then reads back active state names, variable values or the objects the actions
 * touched. NewFsm builds the two-state machine that the broadcast test needs twice.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The PlayMaker stand-in running the game's own actions, and events the game's scripts send to FSMs.
public class PlayMakerTests
{
    /// <summary>
    /// The start state leaves for the target only on the named event. The broadcast test reads
    /// "Hidden" before any event, so it relies on the first added state being the active one.
    /// </summary>
    static PlayMakerFSM NewFsm(GameObject go, string start, string eventName, string target)
    {
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState(start);
        fsm.Fsm.AddState(target);
        fsm.Fsm.AddTransition(start, eventName, target);
        return fsm;
    }

    [Fact]
    public void MusicFadesDownThenTheStateFinishes()
    {
        Host.Reset();
        AudioSource music = new GameObject("Planet Music").AddComponent<AudioSource>();
        FadeAudioVolume fade = new FadeAudioVolume { sound = music, transitionTime = 2f };
        PlayMakerFSM fsm = new GameObject("Music FSM").AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Fade Down", fade);
        fsm.Fsm.AddState("Quiet");
        fsm.Fsm.AddTransition("Fade Down", "FINISHED", "Quiet");

        // Halfway through the two-second transition, the volume must read 0.75 and the state must
        // still be "Fade Down".
        Host.RunSeconds(1f);
        Assert.Equal(0.75f, music.volume, 2);
        Assert.Equal("Fade Down", fsm.ActiveStateName);
        // The extra 0.1 second runs past the two-second transition, so the action can finish and
        // its FINISHED event can move the machine to "Quiet".
        Host.RunSeconds(1.1f);

        Assert.True(fade.Finished);
        Assert.Equal(0.5f, music.volume);
        Assert.Equal("Quiet", fsm.ActiveStateName);
    }

    [Fact]
    public void ActionTargetsItsOwnerOrTheObjectItNames()
    {
        Host.Reset();
        GameObject shu = new GameObject("Shu Folk");
        Rigidbody shuBody = shu.AddComponent<Rigidbody>();
        shuBody.angularVelocity = new Vector3(0f, 0f, 2f);
        GameObject relic = new GameObject("Relic");
        Rigidbody relicBody = relic.AddComponent<Rigidbody>();
        relicBody.angularVelocity = new Vector3(0f, 0f, -5f);
        PlayMakerFSM fsm = shu.AddComponent<PlayMakerFSM>();
        FsmVector3 ownSpin = new FsmVector3 { Name = "ownSpin" };
        FsmVector3 relicSpin = new FsmVector3 { Name = "relicSpin" };
        fsm.FsmVariables.Add(ownSpin);
        fsm.FsmVariables.Add(relicSpin);
        fsm.FsmVariables.Add(new FsmGameObject { Name = "relic" });
        // This action has no owner option set, so it reads the rigidbody of the object carrying
        // the FSM, Shu Folk.
        RBGetAngularVelocity own = new RBGetAngularVelocity();
        own.rotationRate.Name = "ownSpin";
        RBGetAngularVelocity named = new RBGetAngularVelocity();
        named.myRBObject.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
        named.myRBObject.GameObject.Name = "relic";
        named.rotationRate.Name = "relicSpin";
        fsm.Fsm.AddState("Watch Spin", own, named);
        // The relic is put into the "relic" variable only after the state is built, so the named
        // action must resolve it through that variable when it runs.
        fsm.FsmVariables.GetFsmGameObject("relic").Value = relic;

        Host.Frames(2);

        Assert.Equal(shuBody.angularVelocity, ownSpin.Value);
        Assert.Equal(relicBody.angularVelocity, relicSpin.Value);
        Assert.True(ownSpin.Value.z > 0f && relicSpin.Value.z < 0f);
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
        // The frame has already run with both FSMs enabled, so only the second one's disabled
        // state at send time keeps it from taking the event.
        other.enabled = false;

        button.SendMessage("OnClick");

        Assert.Equal("Shown", menu.ActiveStateName);
        Assert.Equal("Hidden", other.ActiveStateName);
    }
}
