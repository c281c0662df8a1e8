/*
 * Fills the journey headline. The title follows the view model's stream and updates on journey
 * changes. The sectors-uncovered name and value are read once at bind time, so they keep the count
 * from that moment.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Headline;

public class JourneyHeadlineView : View<JourneyHeadlineViewModel>
{
    [Q("title")] private Label _titleLabel;
    [Q("sectors-uncovered-name")] private Label _sectorsUncoveredNameLabel;
    [Q("sectors-uncovered-value")] private Label _sectorsUncoveredValueLabel;

    public override IDisposable Bind(JourneyHeadlineViewModel viewModel)
    {
        _titleLabel.Bind(viewModel.Title).AddTo(this);
        _sectorsUncoveredNameLabel.text = viewModel.SectorsUncoveredName;
        _sectorsUncoveredValueLabel.text = viewModel.SectorsUncoveredValue;
        return this;
    }
}
