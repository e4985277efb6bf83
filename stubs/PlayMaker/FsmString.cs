// Stand-in for PlayMaker's FsmString: a string variable of an FSM or an action.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmString : NamedVariable
    {
        [field: SerializeField]
        public string Value { get; set; } = string.Empty;
    }
}
