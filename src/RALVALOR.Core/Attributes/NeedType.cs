using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Attributes
{
    public enum NeedType
    {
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
    }
}
