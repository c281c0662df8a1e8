// Stand-in for NaughtyAttributes (inspector attributes; no behaviour outside the Unity editor): see README.md.
using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Only Always is defined in this stub, while NaughtyAttributes' EButtonEnableMode also has
    /// Editor and Playmode.
    /// </summary>
    public enum EButtonEnableMode
    {
        Always,
    }

    /// <summary>
    /// Error is missing here, unlike NaughtyAttributes' EInfoBoxType, which has Normal, Warning and
    /// Error.
    /// </summary>
    public enum EInfoBoxType
    {
        Normal,
        Warning,
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class AllowNestingAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ButtonAttribute : Attribute
    {
        private readonly string _text;
        private readonly EButtonEnableMode _enabledMode;

        public ButtonAttribute(string text = null, EButtonEnableMode enabledMode = EButtonEnableMode.Always)
        {
            _text = text;
            _enabledMode = enabledMode;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ShowIfAttribute : Attribute
    {
        private readonly string _condition;

        public ShowIfAttribute(string condition)
        {
            _condition = condition;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class HideIfAttribute : Attribute
    {
        private readonly string _condition;

        public HideIfAttribute(string condition)
        {
            _condition = condition;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public class InfoBoxAttribute : Attribute
    {
        private readonly string _text;
        private readonly EInfoBoxType _type;

        public InfoBoxAttribute(string text, EInfoBoxType type = EInfoBoxType.Normal)
        {
            _text = text;
            _type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class LayerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
