/*
 * Turns game time and the current act into display values for the time bar. Day and hour names are
 * localized once and wrapped in allcaps tags. The day and hour counters come from tick time-change
 * events passed through SynchronizeWithTick. The act name, caption and USS class come from the act
 * service's current-act stream, and the name and caption go through the Localize operator. The
 * constructor builds the act button view model once, using the Act element's highlight state.
 */
using System;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.MainControlBar.UiElementButtons;
using UniRx;

namespace RALVALOR.Game.UI.TimeBar
{
    public class TimeBarViewModel
    {
        private readonly Tick _tick;
        private readonly IActService _actService;

        public TimeBarViewModel(
            Tick tick,
            IActService actService,
            IUIElementService uiElementService,
            IUIHighlightService uiHighlightService
        )
        {
            _tick = tick;
            _actService = actService;
            ActButtonViewModel = new UiElementButtonViewModel(UIElementId.Act, uiHighlightService.GetUIElementState(UIElementId.Act), uiElementService);
        }

        public UiElementButtonViewModel ActButtonViewModel { get; }

        public string DayName => $"<allcaps>{TimeUnit.Days.ToNameLocaKey().Localize()}</allcaps>";

        public string HourName => $"<allcaps>{TimeUnit.Hours.ToNameLocaKey().Localize()}</allcaps>";

        /// <summary>
        /// A colon is appended to the localized name, so a name "Dawn" is shown as "Dawn:".
        /// </summary>
        public IObservable<string> ActName => _actService.OnCurrentActAsObservable()
                .Localize(act => $"{act.Id.ToNameLocaKey().Localize()}:");

        public IObservable<string> ActCaption => _actService.OnCurrentActAsObservable()
                .Localize(act => act.Id.ToCaptionLocaKey().Localize());

        public IObservable<string> ActClassName => _actService.OnCurrentActAsObservable()
                .Select(act => act.Id.ToUssClassName());

        /// <summary>
        /// These are expression-bodied getters, so each read builds a new chain and each subscriber
        /// gets its own subscription to the tick.
        /// </summary>
        public IObservable<string> Day => _tick.OnTimeChangedAsObservable()
                .SynchronizeWithTick()
                .Select(tick => tick.Days.ToString());

        public IObservable<string> Hour => _tick.OnTimeChangedAsObservable()
                .SynchronizeWithTick()
                .Select(tick => tick.Hours.ToString());
    }
}
