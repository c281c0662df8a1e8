/*
 * Fills in the journey-started panel's description and button text once, and sends button clicks
 * to the view model's Acknowledge.
 */
using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Started
{
    public class JourneyStartedView : View<JourneyStartedViewModel>
    {
        [Q("description")] private Label _descriptionLabel;
        [Q("start-journey-acknowledge")] private Button _startJourneyAcknowledgeButton;

        public override IDisposable Bind(JourneyStartedViewModel viewModel)
        {
            _descriptionLabel.text = viewModel.Description;
            _startJourneyAcknowledgeButton.text = viewModel.AcknowledgeButtonLabel;

            // The click binding lives as long as the view, and the view itself is returned as the
            // disposable.
            _startJourneyAcknowledgeButton.Bind(viewModel.Acknowledge).AddTo(this);
            
            return this;
        }
    }
}
