// Stand-ins for PlayMaker's action attributes and their enums. They only mark how the editor showed an action;
// Tooltip lives here so that it wins over UnityEngine's inside HutongGames.PlayMaker.Actions.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// PlayMaker's own ActionCategory and UIHint enums have many more members than these.
    /// </summary>
    public enum ActionCategory
    {
        Animation,
        Audio,
        Character,
        Lights,
        Physics,
        ScriptControl
    }

    public enum UIHint
    {
        Variable
    }

    /// <summary>
    /// The constructors here drop their arguments, which PlayMaker's attributes keep as properties
    /// that can be read back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(ActionCategory category)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public HasFloatSliderAttribute(float minValue, float maxValue)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public ObjectTypeAttribute(Type objectType)
        {
        }
    }
}
