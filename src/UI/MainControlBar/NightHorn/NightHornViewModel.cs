/*
 * Presents the night horn on its button. It derives a class flag from the horn's on/off status and
 * builds a localized tooltip holding the perk name, hotkey and automation schedule. Its toggle
 * action plays a sound and then switches the horn.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.NightHorn
{
	public class NightHornViewModel
	{
        private static readonly LocaKey NightHornDescriptionLocaKey = new LocaKey(TableReferenceId.NightHorn, "NightHorn.description");
        private static readonly LocaKey NightHornAutomationLocaKey = new LocaKey(TableReferenceId.NightHorn, "NightHornAutomation");
        private static readonly LocaKey NightHornAutomationOffLocaKey = new LocaKey(TableReferenceId.NightHorn, "NightHornAutomation.off");

		private readonly INightHornService _nightHornService;
		private readonly INightHornAutomationService _nightHornAutomationService;

		public NightHornViewModel(INightHornService nightHornService, INightHornAutomationService nightHornAutomationService)
		{
			_nightHornService = nightHornService;
			_nightHornAutomationService = nightHornAutomationService;
		}

        /// <summary>
        /// Takes the status part of each change notification and first emits the current status, so
        /// the class is correct as soon as anything subscribes. Only NightHornStatus.On sets
        /// "active"; any other status clears it.
        /// </summary>
        public IObservable<Tuple<string, bool>> ActiveClass =>
            _nightHornService.OnNightHornStatusChangedAsObservable().Select(tuple => tuple.Item1)
                .StartWith(_nightHornService.Status)
                .Select(status => Tuple.Create("active", status == NightHornStatus.On));

        /// <summary>
        /// Each automation change yields a new text factory. The factory reads the services when it
        /// is invoked, so the perk name, hotkey and hours are current when the tooltip is shown,
        /// not when the change happened.
        /// </summary>
        public IObservable<Func<string>> Description => _nightHornAutomationService
            .OnChangedAsObservable().Localize(_ => () =>
                $"{_nightHornService.PerkType.ToNameLocaKey().Localize().ToWhite()} ({_nightHornService.Hotkey})\n" +
                $"{NightHornDescriptionLocaKey.Localize()}\n\n" +
                $"{NightHornAutomationLocaKey.Localize().ToWhite()}\n{AutomationValue}");

		/// <summary>
		/// With automation enabled, StartHour 20 and EndHour 6 give "20:00 - 6:00". Otherwise the
		/// localized off text is shown.
		/// </summary>
		private string AutomationValue => _nightHornAutomationService.Enabled
			? AutomationStartHour + " - " + AutomationEndHour
			: NightHornAutomationOffLocaKey.Localize();

		private string AutomationEndHour => $"{_nightHornAutomationService.EndHour}:00";

		private string AutomationStartHour => $"{_nightHornAutomationService.StartHour}:00";

        /// <summary>
        /// The same sound event is posted on every call, whatever state the horn is in before the
        /// toggle. NightHornMode.Both is passed each time.
        /// </summary>
        public void Toggle()
        {
            FabricEventManager.PostEvent(FabricEventName.NightHornTurnOn);
            _nightHornService.Toggle(NightHornMode.Both);
        }
	}
}
