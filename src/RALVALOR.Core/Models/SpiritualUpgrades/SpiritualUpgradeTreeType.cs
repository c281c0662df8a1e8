using RALVALOR.Core.Localization;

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
    }
}
