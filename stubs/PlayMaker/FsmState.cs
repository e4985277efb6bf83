// Part of the PlayMaker stand-in: a state of an FSM, its actions and its transitions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    internal sealed class FsmState
    {
        [SerializeField]
        internal string name;

        [SerializeField]
        internal List<FsmStateAction> actions = new List<FsmStateAction>();

        [SerializeField]
        internal List<FsmTransition> transitions = new List<FsmTransition>();
    }
}
