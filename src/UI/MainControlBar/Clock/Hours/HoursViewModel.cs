/*
 * Produces the hour markers for the clock face each time the day changes.
 */
using System;
using RALVALOR.Core.Models.Light;
using System.Collections.Generic;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.Clock.Hours
{
    public class HoursViewModel
    {
        private readonly ISunlightService _sunlightService;
        private readonly ITickService _tickService;
        private readonly IDisasterService _disasterService;

        public HoursViewModel(ISunlightService sunlightService, ITickService tickService, IDisasterService disasterService)
        {
            _sunlightService = sunlightService;
            _tickService = tickService;
            _disasterService = disasterService;
        }

        public IObservable<IEnumerable<HourViewModel>> HourViewModels =>
            _tickService.Tick.OnDayChangedAsObservable().Select(GetHourViewModels);

        /// <summary>
        /// A day spans 480 rounds, split into 24 hours of 20 rounds each. The eclipse check uses
        /// the first round of each hour, so day 2, hour 3 checks round (2 - 1) * 480 + 3 * 20 =
        /// 540. Eclipse hours always get an EclipsePenalty marker. Other hours get a marker only
        /// when their time of day is not Normal, so the list can hold fewer than 24 entries or
        /// none.
        /// </summary>
        private List<HourViewModel> GetHourViewModels(int day)
        {
            var hourViewModels = new List<HourViewModel>();

            var beginningOfCurrentDay = (day - 1) * 480;
            for (var hour = 0; hour < 24; hour++)
            {
                var beginningOfCurrentHour = beginningOfCurrentDay + hour * 20;
                var disaster = _disasterService.GetDisasterAt(beginningOfCurrentHour); 
                if (disaster is { IsPresent: true, Value: DisasterType.Eclipse })
                {
                    hourViewModels.Add(new HourViewModel(hour, TimeOfDay.EclipsePenalty));
                    continue;
                }
                
                var timeOfDay = _sunlightService.GetTimeOfDay(hour);

                if (timeOfDay != TimeOfDay.Normal) hourViewModels.Add(new HourViewModel(hour, timeOfDay));
            }

            return hourViewModels;
        }
    }
}
