/*
 * Renders one day column of the timeline. It tags the root with day and even/odd classes and shows
 * the day number with a bound opacity. It fills the entries container with one
 * TimelineDayEntryView per entry model, each made by the injected factory.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MainControlBar.Timeline
{
    public class TimelineDayView : View<TimelineDayViewModel>
    {
        [Inject] private ViewFactory<TimelineDayEntryView> _timelineDayEntryViewFactory;

        private Label _dayLabel;
        private VisualElement _entriesContainer;

        protected override void Initialize()
        {
            // Both elements are looked up by name in the template, so a day template needs
            // elements named "day" and "entries-container".
            _dayLabel = TemplateRoot.Q<Label>("day");
            _entriesContainer = TemplateRoot.Q("entries-container");
        }

        public override IDisposable Bind(TimelineDayViewModel viewModel)
        {
            TemplateRoot.AddToClassList("day");
            TemplateRoot.AddToClassList(viewModel.EvenOddClass);

            _dayLabel.text = viewModel.Day;
            _dayLabel
                .BindStyle(viewModel.DayOpacity, (element, opacity) => element.style.opacity = opacity)
                .AddTo(this);
            _dayLabel.AddToClassList(viewModel.AdditionalDayClass);

            // Each read of Entries builds new entry view models, each holding the same
            // day-fraction stream.
            _entriesContainer
                .Bind(viewModel.Entries, _timelineDayEntryViewFactory.Create)
                .AddTo(this);

            return this;
        }
    }
}
