// Stand-in for PlayMaker's FsmStateAction: one action of a state. Its FSM calls OnEnter when the state is entered,
// OnUpdate each frame until the action calls Finish, and OnExit when the state is left.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class FsmStateAction
    {
        // As the editor did with a new action: its variable fields are made, then Reset gives its defaults.
        protected FsmStateAction()
        {
            foreach (FieldInfo f in VariableFields())
            {
                if (f.GetValue(this) == null) f.SetValue(this, Activator.CreateInstance(f.FieldType));
            }
            Reset();
        }

        public Fsm Fsm { get; private set; }

        public GameObject Owner
        {
            get { return Fsm.GameObject; }
        }

        public bool Finished { get; internal set; }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        public void Finish()
        {
            Finished = true;
        }

        // When its FSM starts: fields that name a variable are bound to it.
        internal void Init(Fsm fsm)
        {
            Fsm = fsm;
            foreach (FieldInfo f in VariableFields())
            {
                object value = f.GetValue(this);
                FsmOwnerDefault target = value as FsmOwnerDefault;
                if (target != null) target.GameObject = (FsmGameObject)fsm.Variables.Resolve(target.GameObject);
                else if (value != null) f.SetValue(this, fsm.Variables.Resolve((NamedVariable)value));
            }
        }

        FieldInfo[] VariableFields()
        {
            return Array.FindAll(GetType().GetFields(BindingFlags.Instance | BindingFlags.Public),
                f => typeof(NamedVariable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(FsmOwnerDefault));
        }
    }
}
