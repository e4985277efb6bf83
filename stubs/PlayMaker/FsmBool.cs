// Stand-in for PlayMaker's FsmBool: a bool variable of an FSM or an action.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmBool : NamedVariable
    {
        [field: SerializeField]
        public bool Value { get; set; }
    }
}
