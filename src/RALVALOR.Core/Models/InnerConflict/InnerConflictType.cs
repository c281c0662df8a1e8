using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.InnerConflict
{
    public enum InnerConflictType
    {
        ReligiousSchism
    }

    public static class InnerConflictTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this InnerConflictType value)
        {
            return new LocaKey(TableReferenceId.Tribe, $"inner-conflict.{value}.name");
        }
    }
}
