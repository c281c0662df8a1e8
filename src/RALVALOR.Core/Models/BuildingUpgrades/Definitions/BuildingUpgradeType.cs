using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    public enum BuildingUpgradeType
    {
        LumberCampOutput,
        LumberCampSpeed,
        HuntersHallOutput,
        HuntersHallSpeed
    }

    public static class BuildingUpgradeTypeExtensions
    {
        /// <summary>
        /// Made up front, so that the string checks know them.
        /// </summary>
        private static readonly Dictionary<BuildingUpgradeType, LocaKey> EffectLocaKeys = Enums.GetValues<BuildingUpgradeType>()
            .ToDictionary(type => type, type => new LocaKey(TableReferenceId.Buildings, $"building-upgrade.{type}.effect"));

        public static LocaKey ToNameLocaKey(this BuildingUpgradeType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building-upgrade.{value}.name");
        }

        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which BuildingUpgradeType values have one).
        /// </summary>
        public static bool HasLore(this BuildingUpgradeType value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToLoreLocaKey());
        }

        public static LocaKey ToLoreLocaKey(this BuildingUpgradeType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building-upgrade.{value}.lore");
        }

        public static LocaKey ToEffectLocaKey(this BuildingUpgradeType value)
        {
            return EffectLocaKeys[value];
        }

        /// <summary>
        /// The style-sheet class of the upgrade's icon.
        /// </summary>
        public static string ToUssClassName(this BuildingUpgradeType value)
        {
            return $"upgrade-icon-{value.ToKebabCase()}";
        }
    }
}
