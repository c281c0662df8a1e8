/*
 * Pairs a spiritual upgrade type with its effect data and builds the localized effect text from
 * them; SpiritualUpgrade only wraps such a definition.
 */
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

    /// <summary>
    /// Effect can be null, because trees build definitions from a lookup that returns null when the
    /// data holds no effect for the type.
    /// </summary>
    public class SpiritualUpgradeDefinition : ISpiritualUpgradeDefinition
    {
        public SpiritualUpgradeDefinition(SpiritualUpgradeType type, SpiritualUpgradeEffectDefinition effect)
        {
            Type = type;
            Effect = effect;
        }

        public SpiritualUpgradeType Type { get; }

        public SpiritualUpgradeEffectDefinition Effect { get; }

        /// <summary>
        /// What the upgrade does, with the value of its effect.
        /// </summary>
        public string LocalizedEffect()
        {
            // A null effect is formatted as value 0, so upgrades without effect data still get
            // their text.
            return Type.ToEffectLocaKey().Format(new { value = Effect?.Value ?? 0f });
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
