using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.SpiritualUpgrades.Definitions
{
    public interface ISpiritualUpgradeDefinition
    {
        SpiritualUpgradeType Type { get; }
        string LocalizedEffect();
    }

    public interface ISpiritualUpgrade
    {
        ISpiritualUpgradeDefinition Definition { get; }
    }

    public class SpiritualUpgradeDefinition : ISpiritualUpgradeDefinition
    {
        public SpiritualUpgradeDefinition(SpiritualUpgradeType type)
        {
            Type = type;
        }

        public SpiritualUpgradeType Type { get; }

        public string LocalizedEffect()
        {
            return Type.ToEffectLocaKey().Localize();
        }
    }

    public class SpiritualUpgrade : ISpiritualUpgrade
    {
        public SpiritualUpgrade(ISpiritualUpgradeDefinition definition)
        {
            Definition = definition;
        }

        public ISpiritualUpgradeDefinition Definition { get; }
    }
}
