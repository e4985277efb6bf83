// Stand-in for PlayMaker's FsmVector3: a Vector3 variable of an FSM or an action.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        [field: SerializeField]
        public Vector3 Value { get; set; }
    }
}
