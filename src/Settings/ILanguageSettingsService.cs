/*
 * Language settings contract. It lists the supported languages and holds the selected one.
 * OnSelectedLanguageChanged reports changes through its delegate. The language can be set directly
 * or from the distribution platform.
 */
using System.Collections.Generic;
using RALVALOR.Core.Localization;

namespace RALVALOR.Game.Settings {
    public delegate void SelectedLanguageChangedHandler(Language language);
    
    public interface ILanguageSettingsService {
        event SelectedLanguageChangedHandler OnSelectedLanguageChanged;
        IList<Language> SupportedLanguages { get; }
        Language SelectedLanguage { get; }
        void SetLanguage(Language language);
        void SetLanguageFromDistributionPlatform(Language language);
    }
}
