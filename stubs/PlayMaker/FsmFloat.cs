// Stand-in for PlayMaker's FsmFloat: a float variable of an FSM or an action.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmFloat : NamedVariable
    {
        [field: SerializeField]
        public float Value { get; set; }

        public static implicit operator FsmFloat(float value)
        {
            return new FsmFloat { Value = value };
        }
    }
}
