// Stand-in for PlayMaker's Fsm: the state machine a PlayMakerFSM runs. It enters its start state when it starts,
// updates the active state's unfinished actions each frame, and on an event takes the active state's transition:
// OnExit on the state's actions, then OnEnter on the target's. A state whose actions have all finished sends
// FINISHED.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class Fsm
    {
        const string FinishedEvent = "FINISHED";

        [SerializeField]
        List<FsmState> states = new List<FsmState>();

        [SerializeField]
        FsmVariables variables = new FsmVariables();

        PlayMakerFSM owner;
        FsmState activeState;

        // The state entered at start: the first one added unless set.
        [field: SerializeField]
        public string StartState { get; set; }

        public FsmVariables Variables
        {
            get { return variables; }
        }

        public GameObject GameObject
        {
            get { return owner.gameObject; }
        }

        public string ActiveStateName
        {
            get { return activeState == null ? "" : activeState.name; }
        }

        // The host's way to lay out the machine, as the PlayMaker editor did: a state with its actions, and a
        // transition from a state on an event to another state.
        public void AddState(string name, params FsmStateAction[] actions)
        {
            states.Add(new FsmState { name = name, actions = new List<FsmStateAction>(actions) });
            if (StartState == null) StartState = name;
        }

        public void AddTransition(string state, string eventName, string toState)
        {
            FindState(state).transitions.Add(new FsmTransition { eventName = eventName, toState = toState });
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) Event(fsmEvent.Name);
        }

        internal void Event(string eventName)
        {
            if (activeState == null || string.IsNullOrEmpty(eventName)) return;
            FsmTransition transition = activeState.transitions.Find(t => t.eventName == eventName);
            if (transition == null) return;
            foreach (FsmStateAction action in activeState.actions) action.OnExit();
            Enter(FindState(transition.toState));
        }

        internal void Start(PlayMakerFSM owner)
        {
            this.owner = owner;
            foreach (FsmState state in states)
            {
                foreach (FsmStateAction action in state.actions) action.Init(this);
            }
            if (StartState != null) Enter(FindState(StartState));
        }

        internal void Update()
        {
            FsmState state = activeState;
            if (state == null) return;
            foreach (FsmStateAction action in state.actions)
            {
                if (!action.Finished) action.OnUpdate();
                if (activeState != state) return;
            }
            SendFinished(state);
        }

        void Enter(FsmState state)
        {
            activeState = state;
            foreach (FsmStateAction action in state.actions) action.Finished = false;
            foreach (FsmStateAction action in state.actions)
            {
                action.OnEnter();
                if (activeState != state) return;
            }
            SendFinished(state);
        }

        void SendFinished(FsmState state)
        {
            if (state.actions.TrueForAll(a => a.Finished)) Event(FinishedEvent);
        }

        FsmState FindState(string name)
        {
            return states.Find(s => s.name == name);
        }
    }
}
