/*
 * Opens and closes the settings screen. Open creates the UI element instance and stamps
 * CreationTime. OnUiElementCreated binds a SettingsView to a new SettingsViewModel built from the
 * injected services, then brings the view to the front. The view model gets Close as its close
 * callback. The Escape path plays the menu-close sound and then calls that same Close, which
 * destroys the instance.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Localization;
using RALVALOR.Core.UI;
using RALVALOR.Game.Settings;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.UI.Settings
{
    public class SettingsController : Controller, IEscapeKeyHandlingController
    {
        [Inject] private IScreenResolutionService _screenResolutionService;
        [Inject] private IAudioSettingsService _audioSettingsService;
        [Inject] private IAutoSaveOptionRepository _autoSaveOptionRepository;
        [Inject] private ILanguageSettingsService _languageSettingsService;
        [Inject] private ILocalizationManager _localizationManager;

        protected override void OnUiElementCreated()
        {
            Root.As<SettingsView>()
                .Bind(new SettingsViewModel(_screenResolutionService, _audioSettingsService, _autoSaveOptionRepository,
                    _languageSettingsService, _localizationManager, Close))
                .AddTo(this);
            
            // BringToFront moves the root to the end of its parent's children so it is drawn above
            // its sibling elements.
            Root.BringToFront();
        }

        private void Close()
        {
            DestroyUiElementInstance();
        }

        public void Open()
        {
            CreateUiElementInstance();
            this.SetCreationTime();
        }

        public bool CanHandleEscape => UIDocumentGameObject != null;

        public void HandleEscape()
        {
            FabricEventManager.PostEvent(FabricEventName.UiMenuClose);
            Close();
        }

        public float CreationTime { get; set; }

        protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.RemoveOnload;
    }
}
