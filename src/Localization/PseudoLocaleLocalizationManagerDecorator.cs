/*
 * Wraps another localizer and passes every localized or formatted string through the selected
 * pseudo-locale. Exists goes straight through to the wrapped localizer.
 */
using RALVALOR.Core.Localization;
using UnityEngine.Localization.Pseudo;
using UnityEngine.Localization.Settings;
using Zenject;

namespace RALVALOR.Game.Localization {
	public class PseudoLocaleLocalizationManagerDecorator : ILocalizer {
		private readonly ILocalizer _localizer;
		private readonly PseudoLocale _pseudoLocale;

		[Inject]
		public PseudoLocaleLocalizationManagerDecorator(ILocalizer localizer) {
			_localizer = localizer;
			// The selected locale is read once, when this object is built, so it must already be a
			// PseudoLocale then. If it is not, the 'as' cast leaves null and every string call
			// throws NullReferenceException.
			_pseudoLocale = LocalizationSettings.SelectedLocale as PseudoLocale;
		}

		public string Localize(LocaKey locaKey) {
			var localizedString = _localizer.Localize(locaKey);
			return _pseudoLocale.GetPseudoString(localizedString);
		}

		public string Format(LocaKey locaKey, object smartArg) {
			var localizedString = _localizer.Format(locaKey, smartArg);
			return _pseudoLocale.GetPseudoString(localizedString);
		}

		public string Format(LocaKey locaKey, params object[] smartArgs) {
			var localizedString = _localizer.Format(locaKey, smartArgs);
			return _pseudoLocale.GetPseudoString(localizedString);
		}

		public bool Exists(LocaKey locaKey) {
			return _localizer.Exists(locaKey);
		}
	}
}
