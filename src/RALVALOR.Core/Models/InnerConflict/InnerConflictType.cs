using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.InnerConflict
{
    /// <summary>
    /// The inner conflicts: the faiths' schism and the dispute of the philosophies.
    /// </summary>
    public enum InnerConflictType
    {
        ReligiousSchism,
        PhilosophicalSchism
    }

    public static class InnerConflictTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this InnerConflictType value)
        {
            return new LocaKey(TableReferenceId.Tribe, $"inner-conflict.{value}.name");
        }
    }
}
