/*
 * Shows the end screen for a journey that reached home, using the button named
 * prepare-for-conclusion. The description and label are set once. The click calls the view model's
 * Conclude, and the button is displayed only while the journey is not concluded.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.FinishedReachedHome;

public class JourneyFinishedReachedHomeView : View<JourneyFinishedReachedHomeViewModel>
{
    [Q("description")] private Label _descriptionLabel;
    [Q("prepare-for-conclusion")] private Button _concludeJourneyButton;

    public override IDisposable Bind(JourneyFinishedReachedHomeViewModel viewModel)
    {
        _descriptionLabel.text = viewModel.Description;
        _concludeJourneyButton.text = viewModel.ConcludeButtonLabel;
        _concludeJourneyButton.Bind(viewModel.Conclude).AddTo(this);
        _concludeJourneyButton.BindDisplay(viewModel.ConcludeButtonIsVisible).AddTo(this);
        return this;
    }
}
