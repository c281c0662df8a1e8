/*
 * Shows the destination picker: a localized title and one child view per destination. The list
 * view model turns every value of the JourneyDestination enum into a destination view model on the
 * same journey. The view hands that sequence to the container, and the injected factory creates
 * each child view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using UnityEngine.UIElements;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Util;
using Zenject;

namespace RALVALOR.Game.UI.JourneyWindow.Loadout.Destinations
{
    public class JourneyDestinationsView : View<JourneyDestinationsViewModel>
    {
        [Inject]
        private ViewFactory<JourneyDestinationView> _destinationViewFactory = null!;
        [Q("journey-destination-title")]
        private Label _titleLabel = null!;
        [Q("journey-destinations")]
        private VisualElement _destinations = null!;
        
        public override IDisposable Bind(JourneyDestinationsViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _destinations.Bind(viewModel.DestinationViewModels, _destinationViewFactory.Create).AddTo(this);

            return this;
        }
    }
    
    public class JourneyDestinationsViewModel
    {
        private static readonly LocaKey DestinationTitleLocaKey = new(TableReferenceId.UserInterface, "journeyDestinations.title");
        
        private readonly IJourney _journey;

        public string Title => DestinationTitleLocaKey.Localize();
        
        /// <summary>
        /// The sequence is built lazily and anew on each read, in enum order. Each enumeration
        /// therefore yields fresh view models, all sharing the one journey.
        /// </summary>
        public IEnumerable<JourneyDestinationViewModel> DestinationViewModels => Enums.GetValues<JourneyDestination>().Select(destination => new JourneyDestinationViewModel(_journey, destination));

        public JourneyDestinationsViewModel(IJourney journey)
        {
            _journey = journey;
        }
    }
}
