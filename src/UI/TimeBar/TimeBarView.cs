/*
 * Fills the time bar from a TimeBarViewModel. The day and hour names are set once as plain text,
 * while the counters, act icon class, act name and caption follow observables. Clicking the
 * current-act area toggles the act UI element, and its tooltip shows that button's description.
 * Each subscription is added to this view, which Bind returns as the disposable.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.TimeBar
{
    public class TimeBarView : View<TimeBarViewModel>
    {
        [Q("day")] private Label _dayLabel;

        [Q("day-counter")] private Label _dayCounter;

        [Q("hour")] private Label _hourLabel;
        [Q("hour-counter")] private Label _hourCounter;

        [Q("current-act")] private VisualElement _currentAct;
        [Q("act-icon")] private VisualElement _actIcon;
        [Q("act-name")] private Label _actName;
        [Q("act-caption")] private Label _actCaption;

        public override IDisposable Bind(TimeBarViewModel viewModel)
        {
            _dayLabel.text = viewModel.DayName;
            _dayCounter.Bind(viewModel.Day).AddTo(this);
            _hourLabel.text = viewModel.HourName;
            _hourCounter.Bind(viewModel.Hour).AddTo(this);
            _currentAct.BindLeftClick(viewModel.ActButtonViewModel.Toggle).AddTo(this);
            _currentAct.BindTooltip(viewModel.ActButtonViewModel.Description);
            // The predicate selects class names that begin with "act-", matching the USS class
            // names that ActClassName derives from the act id.
            _actIcon.BindClass(viewModel.ActClassName, className => className.StartsWith("act-")).AddTo(this);
            _actName.Bind(viewModel.ActName).AddTo(this);
            _actCaption.Bind(viewModel.ActCaption).AddTo(this);
            return this;
        }
    }
}
