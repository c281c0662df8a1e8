/*
 * Supplies the view-model state for the global fire control button. It exposes an "active" class
 * flag that is true while control is enabled. It also provides a localized tooltip with the
 * hotkey, which adds a red not-enough-wood note when toggling is not possible. A Toggle action
 * completes the set.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.GlobalFireControl
{
    public class GlobalFireControlViewModel
    {
        private static readonly LocaKey GlobalFireControlDescriptionLocaKey =
            new LocaKey(TableReferenceId.MainControlBar, "GlobalFireControl.description");
        private static readonly LocaKey GlobalFireControlLocaKey =
            new LocaKey(TableReferenceId.MainControlBar, "GlobalFireControl");
        private static readonly LocaKey NotEnoughWoodLocaKey =
            new LocaKey(TableReferenceId.Buildings, "lighting.not-enough-wood");

        private readonly IGlobalFireControlService _globalFireControlService;

        public GlobalFireControlViewModel(IGlobalFireControlService globalFireControlService)
        {
            _globalFireControlService = globalFireControlService;
        }

        /// <summary>
        /// Pairs the class name with a flag that is true only for status Enabled.
        /// </summary>
        public IObservable<Tuple<string, bool>> ActiveClass =>
            _globalFireControlService.OnStatusChangedAsObservable().Select(status =>
                Tuple.Create("active", status == GlobalFireControlStatus.Enabled));

        /// <summary>
        /// Each status change emits a new tooltip function. CanBeToggled is read when that function
        /// runs, so the wood note reflects the state at that moment, not at the time of the status
        /// change.
        /// </summary>
        public IObservable<Func<string>> Description =>
            _globalFireControlService.OnStatusChangedAsObservable().Localize(_ => 
                () => $"{GlobalFireControlLocaKey.Localize().ToWhite()} ({_globalFireControlService.Hotkey})\n{GlobalFireControlDescriptionLocaKey.Localize()}" +
                      $"\n\n{CanBeToggledDescription}");
        
        /// <summary>
        /// Empty when toggling is possible, so the tooltip then simply ends with two line breaks.
        /// </summary>
        private string CanBeToggledDescription => _globalFireControlService.CanBeToggled ? string.Empty : NotEnoughWoodLocaKey.Localize().ToRed();

        /// <summary>
        /// Does nothing, not even playing the sound, when the service reports that it cannot
        /// toggle. Otherwise the sound is posted first and then the service toggles.
        /// </summary>
        public void Toggle()
        {
            if (_globalFireControlService.CanBeToggled)
            {
                FabricEventManager.PostEvent(FabricEventName.GlobalFireToggle);
                _globalFireControlService.Toggle();
            }
        }
    }
}
