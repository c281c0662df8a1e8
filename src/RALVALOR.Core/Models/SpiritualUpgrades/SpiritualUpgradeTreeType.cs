using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    public enum SpiritualUpgradeTreeType
    {
        Biome,
        Darko,
        Donny,
        Evil,
        Father,
        Forest,
        Good,
        Orange,
        Plague,
        Red,
        Son,
        Ticket,
        Unique
    }

    public static class SpiritualUpgradeTreeTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this SpiritualUpgradeTreeType value)
        {
            return new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade-tree.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this SpiritualUpgradeTreeType value)
        {
            return new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritual-upgrade-tree.{value}.description");
        }

        /// <summary>
        /// The resource whose name the tree's spiritual points carry: the medicine of the tree's colour (red, green,
        /// yellow). The trees go by several names; each name takes the colour of its place among the three.
        /// </summary>
        public static ResourceType ToResourceType(this SpiritualUpgradeTreeType value)
        {
            return value switch
            {
                SpiritualUpgradeTreeType.Red or SpiritualUpgradeTreeType.Plague or SpiritualUpgradeTreeType.Good
                    or SpiritualUpgradeTreeType.Ticket => ResourceType.MedicineRed,
                SpiritualUpgradeTreeType.Orange or SpiritualUpgradeTreeType.Father or SpiritualUpgradeTreeType.Evil
                    or SpiritualUpgradeTreeType.Donny => ResourceType.MedicineGreen,
                SpiritualUpgradeTreeType.Forest or SpiritualUpgradeTreeType.Son or SpiritualUpgradeTreeType.Biome
                    or SpiritualUpgradeTreeType.Darko => ResourceType.MedicineYellow,
                _ => throw new ArgumentOutOfRangeException(nameof(value), value, "has no spiritual points")
            };
        }
    }
}
