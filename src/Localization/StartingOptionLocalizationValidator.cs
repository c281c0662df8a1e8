/*
 * Runs during Zenject initialization, and only when GameSettings.ValidateLocaKeys is enabled. It
 * passes the name key of each starting-choice option to the localization manager for validation.
 * It then asks the manager to list the unused keys in the Settings table.
 */
using RALVALOR.Core;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.StartingChoices.Options;
using Zenject;

namespace RALVALOR.Game.Localization {
	public class StartingOptionLocalizationValidator : IInitializable {
		private readonly IStartingChoiceOptionDefinitions _definitions;
		private readonly LocalizationManager _localizationManager;
		[Inject]
		public StartingOptionLocalizationValidator(IStartingChoiceOptionDefinitions definitions, LocalizationManager localizationManager)
		{
			_definitions = definitions;
			_localizationManager = localizationManager;
		}

		public void Initialize() {
			ValidateAllLocaKeys();
		}

		private void ValidateAllLocaKeys() {
			if (!GameSettings.ValidateLocaKeys) return;

			ValidateLocalizationKeys();
			ListUnusedLocaKeys();
		}

		private void ValidateLocalizationKeys() {
			foreach (var definition in _definitions.Definitions) {
				_localizationManager.ValidateLocalizationKey(definition.ToNameLocaKey());
			}
		}

		private void ListUnusedLocaKeys() {
			// The filter passed along is the Settings table's own external-validation predicate.
			_localizationManager.ListUnusedKeys(TableReferenceId.Settings, TableReferenceId.Settings.GetExternalValidationPredicate());
		}
	}
}
