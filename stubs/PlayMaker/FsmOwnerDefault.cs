// Stand-in for PlayMaker's FsmOwnerDefault: an action's target, either the FSM's own game object ("use owner", the
// default) or the one it names ("specify game object").
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum OwnerDefaultOption
    {
        UseOwner,
        SpecifyGameObject
    }

    [Serializable]
    public class FsmOwnerDefault
    {
        [field: SerializeField]
        public OwnerDefaultOption OwnerOption { get; set; }

        [field: SerializeField]
        public FsmGameObject GameObject { get; set; } = new FsmGameObject();
    }
}
