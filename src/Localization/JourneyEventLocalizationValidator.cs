/*
 * Checks at initialization that every journey event has its localization keys, then lists unused
 * keys in the journey events table; both steps run only when game settings enable key validation.
 * For each event the title and description keys are checked, then each option's caption key and
 * one description key for every outcome of that option.
 */
using RALVALOR.Core;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Categories;
using RALVALOR.Core.Models.Journeys.Events.Options;
using Zenject;

namespace RALVALOR.Game.Localization
{
    public class JourneyEventLocalizationValidator : IInitializable
    {
        private readonly LocalizationManager _localizationManager;
        private readonly JourneyEventCategories _journeyEventCategories;
        
        [Inject]
        public JourneyEventLocalizationValidator(LocalizationManager localizationManager, JourneyEventCategories journeyEventCategories)
        {
            _localizationManager = localizationManager;
            _journeyEventCategories = journeyEventCategories;
        }
        
        public void Initialize()
        {
            ValidateAllLocaKeys();
        }

        private void ValidateAllLocaKeys()
        {
            // Returning here skips both the key check and the unused-key listing.
            if (!GameSettings.ValidateLocaKeys)
            {
                return;
            }
            
            ValidateLocalizationKeys();
            ListUnusedLocaKeys();
        }

        private void ValidateLocalizationKeys()
        {
            foreach (IJourneyEventDefinition eventDefinition in _journeyEventCategories.AllEvents)
            {
                JourneyEventId eventId = eventDefinition.Id;
                
                _localizationManager.ValidateLocalizationKey(eventId.ToTitleLocaKey());
                _localizationManager.ValidateLocalizationKey(eventId.ToDescriptionLocaKey());
                
                foreach (IJourneyEventOptionDefinition option in eventDefinition.Options)
                {
                    // Option caption keys are derived from the event id plus the option, so an
                    // option is checked separately for each event that contains it.
                    _localizationManager.ValidateLocalizationKey(eventId.ToOptionCaptionLocaKey(option));

                    foreach (var outcome in option.Outcomes)
                    {
                        // Outcome keys combine event, option and outcome; an option with no
                        // outcomes only has its caption checked.
                        _localizationManager.ValidateLocalizationKey(eventId.ToOutcomeDescriptionLocaKey(option, outcome));
                    }
                }
            }
        }

        private void ListUnusedLocaKeys()
        {
            // Unlike the event validator, this lists unused keys in the journey events table,
            // using that table's own external validation predicate.
            _localizationManager.ListUnusedKeys(TableReferenceId.JourneyEvents, TableReferenceId.JourneyEvents.GetExternalValidationPredicate());
        }
    }
}
