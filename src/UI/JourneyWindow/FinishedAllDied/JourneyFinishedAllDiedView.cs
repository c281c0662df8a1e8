/*
 * Shows the end screen for a journey in which everyone died. The description and button label are
 * set once at bind time. The button's click calls Conclude, and the button is displayed only while
 * the view model reports the journey as not concluded.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.FinishedAllDied;

public class JourneyFinishedAllDiedView : View<JourneyFinishedAllDiedViewModel>
{
    [Q("description")] private Label _descriptionLabel;
    [Q("conclude-journey")] private Button _concludeJourneyButton;

    public override IDisposable Bind(JourneyFinishedAllDiedViewModel viewModel)
    {
        _descriptionLabel.text = viewModel.Description;
        _concludeJourneyButton.text = viewModel.ConcludeButtonLabel;
        _concludeJourneyButton.Bind(viewModel.Conclude).AddTo(this);
        _concludeJourneyButton.BindDisplay(viewModel.ConcludeButtonIsVisible).AddTo(this);
        return this;
    }
}
