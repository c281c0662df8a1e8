/*
 * Binds the settings screen's UI Toolkit fields to a SettingsViewModel. Titles and labels take
 * localized text, and dropdowns and sliders get their starting value and choices. Each control is
 * then hooked to the matching setter on the view model. Every binding is added to the view itself,
 * and Bind returns the view as the disposable the caller holds.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Settings
{
    public class SettingsView : View<SettingsViewModel>
    {
        [Q("title")] private Label _titleLabel;
        [Q("close-button")] private Button _closeButton;

        [Q("graphics-title")] private Label _graphicsTitleLabel;
        [Q("screen-resolutions")] private DropdownField _screenResolutionsDropdownField;
        [Q("refresh-rates")] private DropdownField _refreshRatesDropdownField;

        [Q("audio-title")] private Label _audioTitleLabel;
        [Q("master-volume")] private SliderInt _masterVolumeSlider;
        [Q("music-volume")] private SliderInt _musicVolumeSlider;
        [Q("effects-volume")] private SliderInt _effectsVolumeSlider;

        [Q("miscellaneous-title")] private Label _miscellaneousTitle;
        [Q("auto-save")] private DropdownField _autoSaveDropdownField;
        [Q("language")] private DropdownField _languageDropdownField;

        public override IDisposable Bind(SettingsViewModel viewModel)
        {
            _titleLabel.Bind(viewModel.Title)
                .AddTo(this);
            _closeButton.Bind(viewModel.Close)
                .AddTo(this);

            _graphicsTitleLabel.Bind(viewModel.GraphicsTitle)
                .AddTo(this);
            _screenResolutionsDropdownField.BindLabel(viewModel.ScreenResolutionLabel)
                .AddTo(this);
            // The current resolution is written before Bind connects the dropdown to
            // SetScreenResolution, so the connection is made only once the field already shows the
            // stored setting.
            _screenResolutionsDropdownField.value = viewModel.ScreenResolutionValue;
            _screenResolutionsDropdownField.choices = viewModel.ScreenResolutionChoices;
            _screenResolutionsDropdownField.Bind(viewModel.SetScreenResolution)
                .AddTo(this);

            _refreshRatesDropdownField.BindLabel(viewModel.RefreshRateLabel)
                .AddTo(this);
            _refreshRatesDropdownField.value = viewModel.RefreshRateValue;
            // The refresh-rate choices are bound rather than assigned once as the resolution list
            // is, and only this dropdown passes hideChoicesWhenSettingValue: true.
            _refreshRatesDropdownField.BindChoices(viewModel.RefreshRateChoices, hideChoicesWhenSettingValue: true)
                .AddTo(this);
            _refreshRatesDropdownField.Bind(viewModel.SetRefreshRate)
                .AddTo(this);

            _audioTitleLabel.Bind(viewModel.AudioTitle)
                .AddTo(this);

            _masterVolumeSlider.BindLabel(viewModel.MasterVolumeLabel)
                .AddTo(this);
            // Each slider follows the same order: bind the label, set the starting value from the
            // view model, then attach the setter binding.
            _masterVolumeSlider.value = viewModel.MasterVolume;
            _masterVolumeSlider.Bind(viewModel.SetMasterVolume)
                .AddTo(this);

            _musicVolumeSlider.BindLabel(viewModel.MusicVolumeLabel)
                .AddTo(this);
            _musicVolumeSlider.value = viewModel.MusicVolume;
            _musicVolumeSlider.Bind(viewModel.SetMusicVolume)
                .AddTo(this);

            _effectsVolumeSlider.BindLabel(viewModel.EffectsVolumeLabel)
                .AddTo(this);
            _effectsVolumeSlider.value = viewModel.EffectsVolume;
            _effectsVolumeSlider.Bind(viewModel.SetEffectsVolume)
                .AddTo(this);

            _miscellaneousTitle.Bind(viewModel.MiscellaneousTitle)
                .AddTo(this);

            _autoSaveDropdownField.BindLabel(viewModel.AutoSaveLabel)
                .AddTo(this);
            // Choices are bound before index is set because index selects an entry from the
            // choices list; in the reverse order the index would be applied before the list it
            // points into is filled.
            _autoSaveDropdownField.BindChoices(viewModel.AutoSaveChoices, hideChoicesWhenSettingValue: false)
                .AddTo(this);
            _autoSaveDropdownField.index = viewModel.AutoSaveIndex;
            _autoSaveDropdownField.Bind(viewModel.SetAutoSave)
                .AddTo(this);
            
            _languageDropdownField.BindLabel(viewModel.LanguageLabel)
                .AddTo(this);
            _languageDropdownField.BindChoices(viewModel.LanguageChoices, hideChoicesWhenSettingValue: false)
                .AddTo(this);
            // Language uses the same choices-then-index order as auto-save, selecting by position
            // rather than by value string.
            _languageDropdownField.index = viewModel.LanguageIndex;
            _languageDropdownField.Bind(viewModel.SetLanguage)
                .AddTo(this);
            
            // The view itself is returned as the IDisposable, and every binding above was added to
            // this same view with AddTo(this).
            return this;
        }
    }
}
