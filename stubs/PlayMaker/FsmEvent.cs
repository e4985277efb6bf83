// Stand-in for PlayMaker's FsmEvent: an event an action sends by name to its FSM's transitions. An action's event
// left unset stays null.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEvent
    {
        [field: SerializeField]
        public string Name { get; private set; }

        public FsmEvent(string name)
        {
            Name = name;
        }
    }
}
