// Stand-in for PlayMaker's FsmGameObject: a GameObject variable of an FSM or an action.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        [field: SerializeField]
        public GameObject Value { get; set; }
    }
}
