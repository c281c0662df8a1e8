/*
 * Marker attribute allowed on properties only; it has no members.
 */
using System;

namespace RALVALOR.Game.Util
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ManualInjectIntoPrefabAttribute : Attribute
    {
    }
}
