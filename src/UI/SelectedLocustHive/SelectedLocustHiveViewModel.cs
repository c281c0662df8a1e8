/*
 * Adapts one ILocustHive and the hive selection service for the HUD view. Title, description and
 * labels are localized on each read; current health and bar width are observables that re-read the
 * hive on every health notification. Focus, SelectNext and SelectPrevious each post a click sound
 * and then hand off to the camera or selection service. Each selected hive gets a new instance,
 * created by the controller.
 */
using System;
using System.Globalization;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Locust.Selection;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedLocustHive
{
    public class SelectedLocustHiveViewModel
    {
        public SelectedLocustHiveViewModel(ILocustHive locustHive, ISelectedLocustHiveService selectedLocustHiveService,
            ICameraRepositionService cameraRepositionService)
        {
            _locustHive = locustHive;
            _selectedLocustHiveService = selectedLocustHiveService;
            _cameraRepositionService = cameraRepositionService;
        }
        
        private static readonly LocaKey LocustHiveTitleLocaKey =
            new(TableReferenceId.UserInterface, "selectedLocustHive.titleLabel");

        public string Title => LocustHiveTitleLocaKey.Localize();

        private static readonly LocaKey LocustHiveDescriptionLocaKey =
            new(TableReferenceId.UserInterface, "selectedLocustHive.description");

        public string Description => LocustHiveDescriptionLocaKey.Localize();

        private static readonly LocaKey LocustHiveHealthLocaKey =
            new(TableReferenceId.UserInterface, "selectedLocustHive.health");

        public string HealthLabelText => LocustHiveHealthLocaKey.Localize();

        /// <summary>
        /// Ignores the notification's payload and re-reads Health, and each property access builds
        /// a fresh observable.
        /// </summary>
        public IObservable<string> CurrentHealthText =>
            _locustHive.OnHealthChangedAsObservable().Select(_ => $"{_locustHive.Health}");
        
        /// <summary>
        /// Read once by the view, so a change in MaxHealth after binding is not shown.
        /// </summary>
        public string MaxHealthText => _locustHive.MaxHealth.ToString(CultureInfo.CurrentCulture);

        /// <summary>
        /// Width is 100 times Health over MaxHealth, clamped into 0 to 100 percent: a health above
        /// MaxHealth is capped at 100, and a negative health ends at 0 or less and is raised to 0.
        /// </summary>
        public IObservable<StyleLength> GrowthBarWidth => _locustHive.OnHealthChangedAsObservable()
            .Select(_ => 100 * (_locustHive.Health / _locustHive.MaxHealth))
            .Select(value => Mathf.Clamp(value, 0f, 100f))
            .Select(value => new StyleLength(new Length(value, LengthUnit.Percent)));

        /// <summary>
        /// Delegates to the service so the view can hide both cycling buttons when selection cannot
        /// change.
        /// </summary>
        public bool CanSelectNextOrPrevious => _selectedLocustHiveService.CanChangeSelection;

        public Func<string> SelectNextDescription => () =>
            $"{LocaKeys.Next.Localize().ToWhite()} ({_selectedLocustHiveService.SelectNextHotKey})";

        public Func<string> SelectPreviousDescription => () =>
            $"{LocaKeys.Previous.Localize().ToWhite()} ({_selectedLocustHiveService.SelectPreviousHotKey})";

        public void Focus()
        {
            FabricEventManager.PostEvent(FabricEventName.UiClick);
            
            // Moves the camera to the hive's center; the selection does not change.
            _cameraRepositionService.RepositionSlow(_locustHive.Center);
        }

        public void SelectNext()
        {
            FabricEventManager.PostEvent(FabricEventName.UiClick);
            
            // The service's resulting selection change reaches the controller, which builds a new
            // view model and rebinds the view.
            _selectedLocustHiveService.SelectNext();
        }
        
        public void SelectPrevious()
        {
            FabricEventManager.PostEvent(FabricEventName.UiClick);
            
            _selectedLocustHiveService.SelectPrevious();
        }

        /// <summary>
        /// Set once in the constructor; an instance always describes the same hive.
        /// </summary>
        private readonly ILocustHive _locustHive;
        private readonly ISelectedLocustHiveService _selectedLocustHiveService;
        private readonly ICameraRepositionService _cameraRepositionService;
    }
}
