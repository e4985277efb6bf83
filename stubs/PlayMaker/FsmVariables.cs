// Stand-in for PlayMaker's FsmVariables: the named variables of an FSM, and the global ones every FSM shares.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmVariables
    {
        [SerializeField]
        List<NamedVariable> variables = new List<NamedVariable>();

        // Host.Reset starts them afresh.
        public static FsmVariables GlobalVariables { get; internal set; } = new FsmVariables();

        public FsmGameObject GetFsmGameObject(string name)
        {
            return Find(name) as FsmGameObject;
        }

        // The host's way to declare a variable, as the PlayMaker editor did.
        public void Add(NamedVariable variable)
        {
            variables.Add(variable);
        }

        internal NamedVariable Find(string name)
        {
            return variables.Find(v => v.Name == name);
        }

        // The variable an action's field names: the FSM's own, else a global one.
        internal NamedVariable Resolve(NamedVariable field)
        {
            if (string.IsNullOrEmpty(field.Name)) return field;
            return Find(field.Name) ?? GlobalVariables.Find(field.Name) ?? field;
        }
    }
}
