/*
 * Connects the journey window's header elements to a JourneyHeaderViewModel. Each UI element field
 * is filled from the name in its Q attribute, and Bind subscribes every element to one stream or
 * action from the view model. Text, display and tooltip bindings drive the title, chapter and four
 * stat-change labels. The two navigation buttons call NextEvent and PreviousEvent and follow their
 * own visibility and enabled streams. Bind returns the view itself as the disposable for the whole
 * set of bindings.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow
{
    public class JourneyHeaderView : View<JourneyHeaderViewModel>
    {
        /// <summary>
        /// Each field is looked up by the name in its Q attribute, so renaming an element in the
        /// layout requires changing the string here as well.
        /// </summary>
        [Q("title")]
        private Label _titleLabel;
        [Q("chapter")]
        private Label _chapterLabel;
        [Q("stats-changes")]
        private VisualElement _statsChanges;
        [Q("stats-changes.fear")]
        private Label _statsChangesFear;
        [Q("stats-changes.discontent")]
        private Label _statsChangesDiscontent;
        [Q("stats-changes.wood")]
        private Label _statsChangesResourcesWood;
        [Q("stats-changes.food")]
        private Label _statsChangesResourcesFood;
        [Q("next-event")]
        private Button _nextEventButton;
        [Q("previous-event")]
        private Button _previousEventButton;

        public override IDisposable Bind(JourneyHeaderViewModel viewModel)
        {
            // AddTo(this) registers each subscription with this view, which Bind then returns as
            // the single disposable.
            _titleLabel.Bind(viewModel.Title)
                .AddTo(this);
            _chapterLabel.Bind(viewModel.Chapter)
                .AddTo(this);
            // The whole stats group is shown or hidden by StatsChangesVisible; the per-stat
            // display bindings below only act inside that group.
            _statsChanges.BindDisplay(viewModel.StatsChangesVisible)
                .AddTo(this);

            _statsChangesResourcesWood.Bind(viewModel.StatsChangesResourcesWood)
                .AddTo(this);
            // Each stat label is bound twice, text to its value stream and display to its own
            // visibility stream, so a stat with too small a change stays hidden inside a visible
            // group.
            _statsChangesResourcesWood.BindDisplay(viewModel.StatsChangesResourcesWoodVisible)
                .AddTo(this);
            // The tooltip takes a Func from the view model rather than a stream, so its text is
            // produced when the function is called instead of being pushed on change.
            _statsChangesResourcesWood.BindTooltip(viewModel.StatsChangesWoodDescription, false);

            _statsChangesResourcesFood.Bind(viewModel.StatsChangesResourcesFood)
                .AddTo(this);
            _statsChangesResourcesFood.BindDisplay(viewModel.StatsChangesResourcesFoodVisible)
                .AddTo(this);
            _statsChangesResourcesFood.BindTooltip(viewModel.StatsChangesFoodDescription, false);

            _statsChangesFear.Bind(viewModel.StatsChangesFear)
                .AddTo(this);
            _statsChangesFear.BindDisplay(viewModel.StatsChangesFearVisible)
                .AddTo(this);
            _statsChangesFear.BindTooltip(viewModel.StatsChangesFearDescription, false);

            _statsChangesDiscontent.Bind(viewModel.StatsChangesDiscontent)
                .AddTo(this);
            _statsChangesDiscontent.BindDisplay(viewModel.StatsChangesDiscontentVisible)
                .AddTo(this);
            _statsChangesDiscontent.BindTooltip(viewModel.StatsChangesDiscontentDescription, false);

            // The click runs the view model's method through an Action; the view model checks the
            // index bounds itself, so a click at the last index does nothing.
            _nextEventButton.Bind(new Action(viewModel.NextEvent))
                .AddTo(this);
            _nextEventButton.BindVisibility(viewModel.NextEventVisible)
                .AddTo(this);
            // Visibility and enabled state are separate streams, so the button can stay visible
            // but disabled at the first or last index.
            _nextEventButton.BindEnabled(viewModel.NextEventEnabled)
                .AddTo(this);

            _previousEventButton.Bind(new Action(viewModel.PreviousEvent))
                .AddTo(this);
            _previousEventButton.BindVisibility(viewModel.PreviousEventVisible)
                .AddTo(this);
            _previousEventButton.BindEnabled(viewModel.PreviousEventEnabled)
                .AddTo(this);

            // The view itself is the IDisposable that covers every binding added above.
            return this;
        }
    }
}
