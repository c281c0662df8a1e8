using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Attributes
{
    /// <summary>
    /// What a member of the tribe needs; each need is satisfied by a behaviour of its own.
    /// </summary>
    public enum NeedType
    {
        Food,
        Sleep,
        Spiritual
    }

    public static class NeedTypeExtensions
    {
        public static LocaKey ToShortLocaKey(this NeedType value)
        {
            return new LocaKey(TableReferenceId.Needs, $"need.{value}.short");
        }

        public static LocaKey ToNameLocaKey(this NeedType value)
        {
            return new LocaKey(TableReferenceId.Needs, $"need.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this NeedType value)
        {
            return new LocaKey(TableReferenceId.Needs, $"need.{value}.description");
        }

        public static LocaKey ToLoreLocaKey(this NeedType value)
        {
            return new LocaKey(TableReferenceId.Needs, $"need.{value}.lore");
        }

        /// <summary>
        /// The behaviour that satisfies the need.
        /// </summary>
        public static BehaviourType ToBehaviourType(this NeedType value)
        {
            return value switch
            {
                NeedType.Food => BehaviourType.Eat,
                NeedType.Sleep => BehaviourType.Sleep,
                _ => BehaviourType.AttendRitual
            };
        }
    }
}
