/*
 * Builds the player's description of one effect by formatting its type's text with the amount and
 * the localized resource and perk names.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    public class StartingChoiceEffectResult : IStartingChoiceEffectResult
    {
        private readonly StartingChoiceEffectDefinition _definition;

        public StartingChoiceEffectResult(StartingChoiceEffectDefinition definition)
        {
            _definition = definition;
        }

        /// <summary>
        /// Recomputed on each read, and both names are localized whatever the effect type is.
        /// </summary>
        public string Description => _definition.ToDescriptionLocaKey().Format(new
        {
            amount = _definition.Amount,
            resource = _definition.ResourceType.ToNameLocaKey().Localize(),
            perk = _definition.PerkType.ToNameLocaKey().Localize()
        });
    }
}
