/*
 * Backs the settings screen. It turns screen resolution, refresh rate, audio volume, auto-save and
 * language settings into labels, choice lists and indices, and it applies an index chosen in the
 * UI back to the matching service. Labels are observables that emit once at subscription and again
 * on every locale change, so text follows the selected language. Resolutions are grouped by size
 * when the view model is built; the refresh rate list always shows the group of the currently
 * selected size and is rebuilt each time the size changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Util;
using RALVALOR.Game.Settings;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.Settings
{
    public class SettingsViewModel
    {
        /// <summary>
        /// Every key is localized again inside a LocaleChanged projection, never cached as text.
        /// </summary>
        private static readonly LocaKey SettingsLocaKey = new LocaKey(TableReferenceId.GameUI, "game.settings");

        private static readonly LocaKey GraphicsLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.graphics");

        private static readonly LocaKey ScreenResolutionLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.graphics.screenResolution");

        private static readonly LocaKey RefreshRateLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.graphics.refreshRate");

        private static readonly LocaKey GraphicsQualityLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.graphics.graphicsQuality");

        private static readonly LocaKey AudioLocaKey = new LocaKey(TableReferenceId.GameUI, "game.settings.audio");

        private static readonly LocaKey MasterVolumeLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.masterVolume");

        private static readonly LocaKey MusicVolumeLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.musicVolume");

        private static readonly LocaKey EffectsVolumeLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.effectsVolume");

        private static readonly LocaKey MiscellaneousLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.miscellaneous");

        private static readonly LocaKey LanguageLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.language");

        private static readonly LocaKey LanguageConfirmationLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.language.confirmation");

        private static readonly LocaKey AutoSaveLocaKey =
            new LocaKey(TableReferenceId.GameUI, "game.settings.autoSave");

        private readonly IScreenResolutionService _screenResolutionService;
        private readonly IAudioSettingsService _audioSettingsService;
        private readonly IAutoSaveOptionRepository _autoSaveOptionRepository;
        private readonly ILanguageSettingsService _languageSettingsService;
        private readonly Action _closeAction;
        /// <summary>
        /// Reactive, unlike the other choice lists, because changing the screen size replaces the
        /// refresh rates that can be offered.
        /// </summary>
        private readonly IReactiveProperty<List<string>> _refreshRateChoices = new ReactiveProperty<List<string>>();
        /// <summary>
        /// Maps each width and height to every resolution of that size, one entry per refresh rate.
        /// ScreenResolutionChoices and SetScreenResolution enumerate this same dictionary, so
        /// choice index i matches Values.Skip(i).
        /// </summary>
        private readonly IDictionary<(int Width, int Height), IList<Resolution>> _screenResolutions;
        private readonly ILocalizationManager _localizationManager;

        public SettingsViewModel(IScreenResolutionService screenResolutionService,
            IAudioSettingsService audioSettingsService, IAutoSaveOptionRepository autoSaveOptionRepository,
            ILanguageSettingsService languageSettingsService, ILocalizationManager localizationManager,
            Action closeAction)
        {
            _screenResolutionService = screenResolutionService;
            _audioSettingsService = audioSettingsService;
            _autoSaveOptionRepository = autoSaveOptionRepository;
            _languageSettingsService = languageSettingsService;
            _localizationManager = localizationManager;
            _closeAction = closeAction;

            // For example, 1920x1080 at 60 Hz and at 144 Hz become one key holding two
            // resolutions.
            _screenResolutions = _screenResolutionService.ScreenResolutions
                .GroupBy(resolution => (resolution.width, resolution.height))
                .ToDictionary(grouping => grouping.Key, grouping => (IList<Resolution>)grouping.ToList());

            UpdateRefreshRateChoices();
        }

        /// <summary>
        /// Each read builds a new observable, and each subscriber gets the current text at once.
        /// </summary>
        public IObservable<string> Title =>
            LocaleChanged.Select(_ => SettingsLocaKey.Localize());

        public IObservable<string> GraphicsTitle =>
            LocaleChanged.Select(_ => GraphicsLocaKey.Localize());

        public IObservable<string> ScreenResolutionLabel =>
            LocaleChanged.Select(_ => ScreenResolutionLocaKey.Localize());

        public IObservable<string> RefreshRateLabel =>
            LocaleChanged.Select(_ => RefreshRateLocaKey.Localize());

        public string ScreenResolutionValue => ResolutionToResolutionLabel(
            _screenResolutionService.SelectedScreenResolution.width,
            _screenResolutionService.SelectedScreenResolution.height
        );

        public List<string> ScreenResolutionChoices => _screenResolutions.Keys
            .Select(tuple => ResolutionToResolutionLabel(tuple.Width, tuple.Height))
            .ToList();

        /// <summary>
        /// Index has to come from ScreenResolutionChoices; an index past the end makes First throw.
        /// </summary>
        public void SetScreenResolution(int index)
        {
            FabricEventManager.PostEvent(FabricEventName.ActionSelectOption);

            var sameWidthAndHeightResolution = _screenResolutions
                .Values
                .Skip(index)
                .First();

            // Keeps the current refresh rate if the new size offers it, otherwise takes the
            // group's first entry. At 144 Hz, a switch to 1280x720 with 60 and 144 Hz keeps 144;
            // with only 60 Hz it falls back to 60. The nullable cast lets a miss give null instead
            // of a default Resolution.
            var newResolution = sameWidthAndHeightResolution
                   .Where(r => r.refreshRateRatio
                        .Equals(_screenResolutionService.SelectedScreenResolution.refreshRateRatio))
                   .Select(r => (Resolution?)r)
                   .FirstOrDefault()
             ?? sameWidthAndHeightResolution[0];

            _screenResolutionService.SetScreenResolution(newResolution);
            // Must follow SetScreenResolution, because RefreshRates reads the newly selected size.
            UpdateRefreshRateChoices();
        }

        public string RefreshRateValue => ResolutionToRefreshRateLabel(_screenResolutionService.SelectedScreenResolution);

        public IObservable<List<string>> RefreshRateChoices => _refreshRateChoices;

        /// <summary>
        /// Index refers to the current RefreshRateChoices list. The size stays the same, so the
        /// choices need no rebuild here.
        /// </summary>
        public void SetRefreshRate(int index)
        {
            FabricEventManager.PostEvent(FabricEventName.ActionSelectOption);

            var resolution = RefreshRates[index];
            _screenResolutionService.SetScreenResolution(resolution);
        }

        private void UpdateRefreshRateChoices()
        {
            _refreshRateChoices.Value = RefreshRates
                .Select(ResolutionToRefreshRateLabel)
                .ToList();
        }

        private static string ResolutionToRefreshRateLabel(Resolution resolution)
        {
            // The negated comparison also sends NaN to "-", not only zero or negative rates.
            if (!(resolution.refreshRateRatio.value > 0))
            {
                return "-";
            }

            // Rounds to whole hertz, so 59.94 shows as "60 Hz".
            return $"{resolution.refreshRateRatio.value:0} Hz";
        }

        private static string ResolutionToResolutionLabel(int width, int height) => $"{width} x {height}";

        /// <summary>
        /// Looks up the group of the selected size; a selected size missing from ScreenResolutions
        /// makes this lookup throw.
        /// </summary>
        private IList<Resolution> RefreshRates =>
            _screenResolutions[(_screenResolutionService.SelectedScreenResolution.width,
                _screenResolutionService.SelectedScreenResolution.height)];

        public IObservable<string> AudioTitle =>
            LocaleChanged.Select(_ => AudioLocaKey.Localize());

        public IObservable<string> MasterVolumeLabel =>
            LocaleChanged.Select(_ => MasterVolumeLocaKey.Localize());

        /// <summary>
        /// The service stores volume from 0 to 1 and the UI uses 0 to 100; 0.754 shows as 75, and
        /// setting 75 stores 0.75.
        /// </summary>
        public int MasterVolume => Mathf.RoundToInt(_audioSettingsService.MasterVolume * 100f);

        public void SetMasterVolume(int volume) => _audioSettingsService.MasterVolume = volume / 100f;

        public IObservable<string> MusicVolumeLabel =>
            LocaleChanged.Select(_ => MusicVolumeLocaKey.Localize());

        public int MusicVolume => Mathf.RoundToInt(_audioSettingsService.MusicVolume * 100f);

        public void SetMusicVolume(int volume) => _audioSettingsService.MusicVolume = volume / 100f;

        public IObservable<string> EffectsVolumeLabel =>
            LocaleChanged.Select(_ => EffectsVolumeLocaKey.Localize());

        public int EffectsVolume => Mathf.RoundToInt(_audioSettingsService.SfxVolume * 100f);

        public void SetEffectsVolume(int volume) => _audioSettingsService.SfxVolume = volume / 100f;

        public IObservable<string> MiscellaneousTitle =>
            LocaleChanged.Select(_ => MiscellaneousLocaKey.Localize());

        public IObservable<string> AutoSaveLabel =>
            LocaleChanged.Select(_ => AutoSaveLocaKey.Localize());

        /// <summary>
        /// Gives -1 if the stored option is not among the enum values.
        /// </summary>
        public int AutoSaveIndex => AutoSaveOptions.ToList().IndexOf(_autoSaveOptionRepository.SelectedAutoSaveOption);

        /// <summary>
        /// The order of these values sets both AutoSaveChoices and the index that SetAutoSave
        /// takes.
        /// </summary>
        private IEnumerable<AutoSaveOption> AutoSaveOptions => Enums.GetValues<AutoSaveOption>();

        public IObservable<List<string>> AutoSaveChoices => LocaleChanged.Select(_ =>
            AutoSaveOptions
                .Select(option => option
                                 .ToNameLocaKey()
                                 .Localize()
                       )
                .ToList());

        public void SetAutoSave(int index)
        {
            FabricEventManager.PostEvent(FabricEventName.ActionSelectOption);

            var newAutoSave = AutoSaveOptions
                .Skip(index)
                .First();

            // Writes to the repository only when the choice actually changes.
            if (newAutoSave != _autoSaveOptionRepository.SelectedAutoSaveOption)
            {
                _autoSaveOptionRepository.SetAutoSaveOption(newAutoSave);
            }
        }

        public IObservable<string> LanguageLabel =>
            LocaleChanged.Select(_ => LanguageLocaKey.Localize());

        public IObservable<List<string>> LanguageChoices =>
            LocaleChanged.Select(_ => _languageSettingsService.SupportedLanguages
                                                              .Select(language => language
                                                                                 .ToSelectionLocaKey()
                                                                                 .Localize()
                                                                    )
                                                              .ToList());

        /// <summary>
        /// Gives -1 if the selected language is not in SupportedLanguages.
        /// </summary>
        public int LanguageIndex => _languageSettingsService.SupportedLanguages
                                                            .IndexOf(_languageSettingsService.SelectedLanguage);

        public void SetLanguage(int index)
        {
            FabricEventManager.PostEvent(FabricEventName.ActionSelectOption);

            // Index follows the order of LanguageChoices, both taken from SupportedLanguages; the
            // service is called only on a real change.
            var newLanguage = _languageSettingsService.SupportedLanguages[index];

            if (newLanguage != _languageSettingsService.SelectedLanguage)
            {
                _languageSettingsService.SetLanguage(newLanguage);
            }
        }

        /// <summary>
        /// StartWith sends one value right away, so every label and choice list has content before
        /// any locale change happens.
        /// </summary>
        private IObservable<Unit> LocaleChanged =>
            _localizationManager.OnSelectedLocaleChangedAsObservable().StartWith(Unit.Default);

        public void Close()
        {
            // The sound event is posted before the close action runs.
            FabricEventManager.PostEvent(FabricEventName.SettingsClosed);
            _closeAction();
        }
    }
}
