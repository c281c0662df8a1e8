/*
 * Turns the night horn automation settings into hour view models, which are rebuilt each time the
 * service reports a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.NightHorn;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.Clock.NightHornAutomationClock
{
    public class NightHornAutomationHoursViewModel
    {
        private readonly INightHornAutomationService _nightHornAutomationService;

        public NightHornAutomationHoursViewModel(INightHornAutomationService nightHornAutomationService)
        {
            _nightHornAutomationService = nightHornAutomationService;
        }

        /// <summary>
        /// Each change notification maps the current hour range to view models, passing the
        /// service's start and end so each hour can tell whether it is the first or last.
        /// </summary>
        public IObservable<IEnumerable<NightHornAutomationHourViewModel>> HourViewModels =>
            _nightHornAutomationService.OnChangedAsObservable().Select(_ =>
                Hours.Select(hour =>
                    new NightHornAutomationHourViewModel(hour, _nightHornAutomationService.StartHour,
                        _nightHornAutomationService.EndHour)));

        /// <summary>
        /// Returns the hours from start up to, but not including, end. The result is empty when
        /// automation is disabled or when start equals end. When start is after end, the range
        /// wraps past midnight: start 22 and end 3 give 22, 23, 0, 1, 2.
        /// </summary>
        private IEnumerable<int> Hours
        {
            get
            {
                if (!_nightHornAutomationService.Enabled) return Enumerable.Empty<int>();

                var startHour = _nightHornAutomationService.StartHour;
                var endHour = _nightHornAutomationService.EndHour;
                
                if (startHour <= endHour) return Enumerable.Range(startHour, endHour - startHour);
                
                var firstRange = Enumerable.Range(startHour, 24 - startHour);
                var secondRange = Enumerable.Range(0, endHour);
                return firstRange.Concat(secondRange);
            }
        }
    }
}
