/*
 * Lays out the loadout panel of the journey window. The panel is displayed only while the view
 * model reports the Loadout status. The view fills the description and binds the nested
 * destination picker found in the template. It also wires the start button's click, hover sound,
 * enabled state and hint tooltip to the view model.
 */
using System;
using RALVALOR.Game.UI.JourneyWindow.Loadout.Destinations;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Loadout
{
    public class JourneyLoadoutView : View<JourneyLoadoutViewModel>
    {
        [Q("description")]
        private Label _descriptionLabel = null!;
        [Q("journey-destination-container")]
        private VisualElement _journeyDestinations = null!;
        [Q("start-journey")]
        private Button _startJourneyButton = null!;
        
        public override IDisposable Bind(JourneyLoadoutViewModel viewModel)
        {
            TemplateRoot.BindDisplay(viewModel.IsVisible).AddTo(this);

            _descriptionLabel.text = viewModel.Description;
            // The container element is used as a JourneyDestinationsView, and its binding is added
            // to this view alongside the others.
            _journeyDestinations.As<JourneyDestinationsView>().Bind(viewModel.DestinationsViewModel).AddTo(this);
            
            _startJourneyButton.text = viewModel.StartJourneyButtonLabel;
            _startJourneyButton.Bind(viewModel.StartJourney).AddTo(this);
            _startJourneyButton.BindHover(viewModel.StartJourneyHover).AddTo(this);
            _startJourneyButton.BindEnabled(viewModel.JourneyCanBeStarted).AddTo(this);
            _startJourneyButton.BindTooltip(viewModel.JourneyStartJourneyButtonHints, true).AddTo(this);
            
            return this;
        }
    }
}
