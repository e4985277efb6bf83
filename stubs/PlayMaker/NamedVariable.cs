// Stand-in for PlayMaker's NamedVariable: the base of the FSM variables. An FSM's variables (and the global ones)
// have names; an action's field that names a variable is bound to it when its FSM starts.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable
    {
        [field: SerializeField]
        public string Name { get; set; }
    }
}
