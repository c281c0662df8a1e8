/*
 * Renders one timeline entry inside a day column. It adds fixed classes for the special-event
 * graphic, the entry's position in the day and the shared day-entry style, and attaches a tooltip.
 * It also keeps the entry's opacity bound to the model's fade stream.
 */
using System;
using RALVALOR.Core.Models.Timeline;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.Timeline
{
    public class TimelineDayEntryView : View<TimelineDayEntryViewModel>
    {
        private VisualElement _eventGraphic;

        protected override void Initialize()
        {
            _eventGraphic = TemplateRoot.Q("event-graphic");
        }

        public override IDisposable Bind(TimelineDayEntryViewModel viewModel)
        {
            // Classes are added once at bind time and never removed, so each instance of this view
            // is set up for one model.
            _eventGraphic.AddToClassList(viewModel.BackgroundStyle);
            TemplateRoot.BindTooltip(viewModel.Description);
            TemplateRoot.AddToClassList("day-entry");
            TemplateRoot.AddToClassList(viewModel.IndexInDayClass);

            TemplateRoot
                .BindStyle(viewModel.Opacity, (element, opacity) => element.style.opacity = opacity)
                .AddTo(this);
            
            return this;
        }
    }
}
