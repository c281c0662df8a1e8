/*
 * Holds the player's selected language, persisted as an int in player prefs and restricted to the
 * supported languages from game settings. Initialize restores a stored supported value;
 * SetLanguage saves a manual choice and raises OnSelectedLanguageChanged, which the extension
 * wraps as a UniRx observable. SetLanguageFromDistributionPlatform also stores the last language
 * the platform reported and overrides the selection only when no platform language is stored yet
 * or the reported one differs from it, so a manual choice survives restarts until the platform
 * language itself changes.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Core;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Users;
using RALVALOR.Core.Util.Logging;
using UniRx;

namespace RALVALOR.Game.Settings
{
    public static class LanguageSettingsServiceExtensions
    {
        public static IObservable<Language> OnSelectedLanguageChangedAsObservable(this ILanguageSettingsService service)
        {
            // The conversion lambda adapts UniRx's action to the handler delegate; subscribing
            // adds that handler to the event and disposing the subscription removes it.
            return Observable.FromEvent<SelectedLanguageChangedHandler, Language>(
                h => (Language l) => { h(l); },
                h => service.OnSelectedLanguageChanged += h,
                h => service.OnSelectedLanguageChanged -= h);
        }
    }
    
    public class LanguageSettingsService : ILanguageSettingsService
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(LanguageSettingsService));

        private const Language DefaultLanguage = Language.English;

        private readonly IPlayerPrefsRepository _playerPrefsRepository;

        public LanguageSettingsService(IPlayerPrefsRepository playerPrefsRepository)
        {
            _playerPrefsRepository = playerPrefsRepository;
        }

        public void Initialize()
        {
            if (_playerPrefsRepository.HasKey(PlayerPrefsKey.Language))
            {
                // The stored int is cast without an enum range check; the supported-language test
                // below filters out unknown values.
                Language persistedLanguage = (Language)_playerPrefsRepository.GetInt(PlayerPrefsKey.Language);
                if (SupportedLanguages.Contains(persistedLanguage))
                {
                    // An unsupported or missing stored value leaves SelectedLanguage at the enum's
                    // zero value.
                    SelectedLanguage = persistedLanguage;
                }
            }
        }

        public event SelectedLanguageChangedHandler OnSelectedLanguageChanged;
        public Language SelectedLanguage { get; private set; }

        public System.Collections.Generic.IList<Language> SupportedLanguages => GameSettings.SupportedLanguages;

        public void SetLanguage(Language language)
        {
            // Unsupported languages are ignored silently: nothing is saved and no event fires.
            if (!SupportedLanguages.Contains(language))
            {
                return;
            }
            
            SetLanguageInternal(language);
            // Raised after saving and setting, so handlers already see the new SelectedLanguage.
            OnSelectedLanguageChanged?.Invoke(language);
        }

        private void SetLanguageInternal(Language language)
        {
            _playerPrefsRepository.SetInt(PlayerPrefsKey.Language, (int)language);
            _playerPrefsRepository.Save();
            SelectedLanguage = language;
            Logger.LogInfo($"Language set to {language}");
        }

        public void SetLanguageFromDistributionPlatform(Language language)
        {
            if (!SupportedLanguages.Contains(language))
            {
                return;
            }

            // Matching the current selection only records the platform language; the selection is
            // not re-saved and no event fires.
            bool hasSelectedLanguage = language == SelectedLanguage;
            if (hasSelectedLanguage)
            {
                // This scenario can happen if a user manually selects a language same as on distribution platform.
                _playerPrefsRepository.SetInt(PlayerPrefsKey.DistributionPlatformLanguage, (int)language);
                _playerPrefsRepository.Save();
                return;
            }

            bool hasDistributionPlatformLanguage = _playerPrefsRepository.HasKey(PlayerPrefsKey.DistributionPlatformLanguage);
            // First platform report with nothing stored: adopt it as the selection.
            if (!hasDistributionPlatformLanguage)
            {
                SetLanguageFromDistributionPlatformInternal(language);
                return;
            }
            
            int distributionPlatformLanguage = _playerPrefsRepository.GetInt(PlayerPrefsKey.DistributionPlatformLanguage);
            bool hasDistributionPlatformLanguageChanged = distributionPlatformLanguage != (int)language;
            // Example: stored platform language A, player picked B. A reported again returns here
            // and B stays; a later report of C differs from A, so C is stored and selected.
            if (!hasDistributionPlatformLanguageChanged)
            {
                return;
            }
            
            SetLanguageFromDistributionPlatformInternal(language);
        }
        
        /// <summary>
        /// Unlike SetLanguage, this does not raise OnSelectedLanguageChanged; the platform key
        /// written here is saved by the Save call inside SetLanguageInternal.
        /// </summary>
        private void SetLanguageFromDistributionPlatformInternal(Language language)
        {
            _playerPrefsRepository.SetInt(PlayerPrefsKey.DistributionPlatformLanguage, (int)language);
            SetLanguageInternal(language);
        }
    }
}
