/*
 * Renders the scrolling strip of days. The days container is filled from each emitted list of day
 * models through the injected factory. Its left offset is bound to a stream so the strip slides as
 * the day passes.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MainControlBar.Timeline
{
    public class TimelineView : View<TimelineViewModel>
    {
        [Inject] private ViewFactory<TimelineDayView> _timelineDayViewFactory;

        private VisualElement _daysContainer;

        protected override void Initialize()
        {
            _daysContainer = TemplateRoot.Q("days-container");
        }

        public override IDisposable Bind(TimelineViewModel viewModel)
        {
            _daysContainer
                .Bind(viewModel.Days, _timelineDayViewFactory.Create)
                .AddTo(this);

            // The offset is set on the whole container, so every day column moves together.
            _daysContainer
                .BindStyle(viewModel.PositionLeft, (element, length) => element.style.left = length)
                .AddTo(this);
            return this;
        }
    }
}
