/*
 * Checks at initialization that every event definition has its localization keys, then asks the
 * localization manager to list unused keys in the game data table. Both steps run only when game
 * settings enable key validation. For each event the title and description keys are checked, lore
 * and preview keys only when the definition has them, and one caption key for each available
 * option.
 */
using RALVALOR.Core;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using Zenject;

namespace RALVALOR.Game.Localization
{
    public class EventLocalizationValidator : IInitializable
    {
        private readonly LocalizationManager _localizationManager;
        private readonly EventDefinitions _eventDefinitions;
        
        [Inject]
        public EventLocalizationValidator(LocalizationManager localizationManager, EventDefinitions eventDefinitions)
        {
            _localizationManager = localizationManager;
            _eventDefinitions = eventDefinitions;
        }
        
        public void Initialize()
        {
            ValidateAllLocaKeys();
        }

        private void ValidateAllLocaKeys()
        {
            // With validation switched off, neither the per-event check nor the unused-key listing
            // runs.
            if (!GameSettings.ValidateLocaKeys)
            {
                return;
            }
            
            ValidateLocalizationKeys();
            ListUnusedLocaKeys();
        }

        private void ValidateLocalizationKeys()
        {
            // Checking happens before listing unused keys, and both run once per Initialize call.
            foreach (EventDefinition eventDefinition in _eventDefinitions.AllEvents)
            {
                EventId eventId = eventDefinition.Id;
                
                _localizationManager.ValidateLocalizationKey(eventId.ToTitleLocaKey());
                _localizationManager.ValidateLocalizationKey(eventId.ToDescriptionLocaKey());
                if (eventDefinition.HasLore)
                {
                    _localizationManager.ValidateLocalizationKey(eventId.ToLoreLocaKey());
                }

                foreach (EventOption option in eventDefinition.AvailableOptions)
                {
                    // Caption keys are built from the option together with the owning event's id,
                    // not from the option alone.
                    _localizationManager.ValidateLocalizationKey(option.ToCaptionLocaKey(eventId));
                }

                if (eventDefinition.HasPreview)
                {
                    _localizationManager.ValidateLocalizationKey(eventId.ToPreviewLocaKey());
                }
            }
        }

        private void ListUnusedLocaKeys()
        {
            // The table's external validation predicate is passed along with the table, for the
            // manager to use when deciding which keys count as unused.
            _localizationManager.ListUnusedKeys(TableReferenceId.GameData, TableReferenceId.GameData.GetExternalValidationPredicate());
        }
    }
}
