using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.SpiritualUpgrades.Definitions
{
    public enum SpiritualUpgradeType
    {
        EmberBlessing,
        AshBlessing,
        FireSpirit,
        SunBlessing,
        HarvestBlessing,
        SpiritsOfTheForest,
        RainBlessing,
        RootBlessing,
        WorldTree
    }

    public static class SpiritualUpgradeTypeExtensions
    {
        /// <summary>
        /// Made up front, so that the string checks know them.
        /// </summary>
        private static readonly Dictionary<SpiritualUpgradeType, LocaKey> EffectLocaKeys = Enums
            .GetValues<SpiritualUpgradeType>()
            .ToDictionary(type => type, type => new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade.{type}.effect"));

        public static LocaKey ToNameLocaKey(this SpiritualUpgradeType value)
        {
            return new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade.{value}.name");
        }

        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which SpiritualUpgradeType values have one).
        /// </summary>
        public static bool HasLore(this SpiritualUpgradeType value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToLoreLocaKey());
        }

        public static LocaKey ToLoreLocaKey(this SpiritualUpgradeType value)
        {
            return new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade.{value}.lore");
        }

        /// <summary>
        /// The style-sheet class of the upgrade's icon.
        /// </summary>
        public static string ToUssClassName(this SpiritualUpgradeType value)
        {
            return value.ToKebabCase();
        }

        public static LocaKey ToEffectLocaKey(this SpiritualUpgradeType value)
        {
            return EffectLocaKeys[value];
        }
    }
}
