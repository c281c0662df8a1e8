using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// The three trees, by their colours in the views. The windows name them otherwise (the tree window Plague,
    /// Father and Son, the choice popups Red, Forest and Orange, the cheats Good, Evil and Biome, the string checks
    /// Ticket, Donny and Darko, in the colours' order; the spirits of the forest Unique): those names are aliases.
    /// </summary>
    public enum SpiritualUpgradeTreeType
    {
        /// <summary>
        /// Numbered Red 0, Yellow 1, Green 2. MedicineType lists Green, Red, Yellow, so convert by
        /// the switches and never by number.
        /// </summary>
        Red,
        Yellow,
        Green,
        /// <summary>
        /// Each alias is the number of its colour, so one switch case covers it and a duplicate
        /// case does not compile.
        /// </summary>
        Plague = Red,
        Good = Red,
        Ticket = Red,
        Father = Yellow,
        Forest = Yellow,
        Evil = Yellow,
        Donny = Yellow,
        Unique = Yellow,
        Son = Green,
        Orange = Green,
        Biome = Green,
        Darko = Green
    }

    public static class SpiritualUpgradeTreeTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this SpiritualUpgradeTreeType value)
        {
            return new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade-tree.{Enums.NameOf(value)}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this SpiritualUpgradeTreeType value)
        {
            return new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade-tree.{Enums.NameOf(value)}.description");
        }

        /// <summary>
        /// The resource whose name the tree's spiritual points carry: the medicine of the tree's colour.
        /// </summary>
        public static ResourceType ToResourceType(this SpiritualUpgradeTreeType value)
        {
            // Green and any unnamed number fall to the default arm and get MedicineGreen.
            return value switch
            {
                SpiritualUpgradeTreeType.Red => ResourceType.MedicineRed,
                SpiritualUpgradeTreeType.Yellow => ResourceType.MedicineYellow,
                _ => ResourceType.MedicineGreen
            };
        }
    }
}
