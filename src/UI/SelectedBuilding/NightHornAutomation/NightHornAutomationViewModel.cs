/*
 * Exposes the night horn automation settings to the selected-building panel. It provides whether
 * the building offers the control, live streams for the toggle's active class and the start and
 * end hours, fixed localized texts, and commands that play a sound before stepping an hour or
 * flipping the enabled flag. All settings are read from and written to the automation service. The
 * building is used only for the type check in HasNightHornAutomation.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.NightHornAutomation
{
    public class NightHornAutomationViewModel
    {
        private static readonly LocaKey NightHornSettingsLocaKey =
            new LocaKey(TableReferenceId.UI, "NightHorn.settings");

        private static readonly LocaKey NightHornAutomationDescriptionLocaKey =
            new LocaKey(TableReferenceId.UI, "NightHornAutomation.description");

        private static readonly LocaKey NightHornAutomationStartsLocaKey =
            new LocaKey(TableReferenceId.UI, "NightHornAutomation.starts");

        private static readonly LocaKey NightHornAutomationEndsLocaKey =
            new LocaKey(TableReferenceId.UI, "NightHornAutomation.ends");

        private readonly INightHornAutomationService _nightHornAutomationService;
        private readonly IBuilding _building;

        public NightHornAutomationViewModel(INightHornAutomationService nightHornAutomationService, IBuilding building)
        {
            _nightHornAutomationService = nightHornAutomationService;
            _building = building;
        }

        public bool HasNightHornAutomation =>
            _building is IHasNightHornAutomationControlBuilding;

        /// <summary>
        /// Each service change re-reads Enabled and maps it to an "active" class flag.
        /// </summary>
        public IObservable<Tuple<string, bool>> ToggleActiveClass =>
            _nightHornAutomationService.OnChangedAsObservable().Select(_ => _nightHornAutomationService.Enabled)
                .Select(enabled => Tuple.Create("active", enabled));

        /// <summary>
        /// The hour value is followed by ":00" with no padding, so 7 shows "7:00" and 19 shows
        /// "19:00".
        /// </summary>
        public IObservable<string> StartHour =>
            _nightHornAutomationService.OnChangedAsObservable().Select(_ => _nightHornAutomationService.StartHour)
                .Select(hour => $"{hour}:00");

        public IObservable<string> EndHour =>
            _nightHornAutomationService.OnChangedAsObservable().Select(_ => _nightHornAutomationService.EndHour)
                .Select(hour => $"{hour}:00");

        public string Title =>
            NightHornSettingsLocaKey.Localize();

        /// <summary>
        /// Only the description is upper-cased; the title and the start and end captions keep their
        /// localized casing.
        /// </summary>
        public string Description =>
            NightHornAutomationDescriptionLocaKey.Localize().ToAllcaps();

        public string StartTitle =>
            NightHornAutomationStartsLocaKey.Localize();

        public string EndTitle =>
            NightHornAutomationEndsLocaKey.Localize();

        public void IncrementStartHour()
        {
            FabricEventManager.PostEvent(FabricEventName.UiToggleStateChange);
            // No range check is done here; the resulting hour is whatever the service's StartHour
            // setter keeps, and the same holds for the other three step commands.
            _nightHornAutomationService.StartHour++;
        }

        public void DecrementStartHour()
        {
            FabricEventManager.PostEvent(FabricEventName.UiToggleStateChange);
            _nightHornAutomationService.StartHour--;
        }

        public void IncrementEndHour()
        {
            FabricEventManager.PostEvent(FabricEventName.UiToggleStateChange);
            _nightHornAutomationService.EndHour++;
        }

        public void DecrementEndHour()
        {
            FabricEventManager.PostEvent(FabricEventName.UiToggleStateChange);
            _nightHornAutomationService.EndHour--;
        }

        public void Toggle()
        {
            FabricEventManager.PostEvent(FabricEventName.UiClick);
            // The command reads and then writes Enabled, so two toggles restore the original
            // state.
            _nightHornAutomationService.Enabled = !_nightHornAutomationService.Enabled;
        }
    }
}
