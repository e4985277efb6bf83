// Stand-in for PlayMaker's standard "Send Message" action: calls a method by name on the scripts of its target, the
// FSM's own object unless one is specified, with the parameter set if any, as the scenes' FSMs reach the game's
// scripts; then finishes.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    public class SendMessage : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public string methodName;
        public object parameter;
        public SendMessageOptions options;

        public override void OnEnter()
        {
            GameObject target = Fsm.GetOwnerDefaultTarget(gameObject);
            if (target != null) target.SendMessage(methodName, parameter, options);
            Finish();
        }
    }
}
