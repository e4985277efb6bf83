// Part of the PlayMaker stand-in: a state's transition, taken when the named event reaches the state.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    internal sealed class FsmTransition
    {
        [SerializeField]
        internal string eventName;

        [SerializeField]
        internal string toState;
    }
}
