/*
 * Shows one journey destination as a selectable button, together with the view model behind it.
 * The view model pairs a shared journey with one destination value. A click plays a sound and
 * writes that destination into the journey. The selected class follows the journey's change stream
 * by comparing the journey's current Destination with this one.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Loadout.Destinations
{
    public class JourneyDestinationView : View<JourneyDestinationViewModel>
    {
        [Q("root")]
        private Button _root = null!;
        [Q("journey-destination-label")]
        private Label _actionLabel = null!;

        public override IDisposable Bind(JourneyDestinationViewModel viewModel)
        {
            _root.AddToClassList(viewModel.IconClassName);
            _root.BindClass(viewModel.SelectedClassName).AddTo(this);
            _root.Bind(viewModel.Select).AddTo(this);
            _actionLabel.text = viewModel.ActionLabel;
            
            return this;
        }
    }

    public class JourneyDestinationViewModel
    {
        private readonly IJourney _journey;
        private readonly JourneyDestination _destination;

        /// <summary>
        /// The CSS class is the fixed journey-destination- prefix followed by the destination's
        /// kebab-case form.
        /// </summary>
        public string IconClassName => $"journey-destination-{_destination.ToKebabCase(true)}";

        public string ActionLabel => _destination.ToNameLocaKey().Localize();
        
        /// <summary>
        /// Every change of the journey yields the pair ("selected", true) only for the view model
        /// whose destination equals the journey's Destination. Sibling view models on the same
        /// journey yield ("selected", false).
        /// </summary>
        public IObservable<Tuple<string, bool>> SelectedClassName => _journey.OnChangedAsObservable().Select(journey => Tuple.Create("selected", journey.Destination == _destination));

        public JourneyDestinationViewModel(IJourney journey, JourneyDestination destination)
        {
            _journey = journey;
            _destination = destination;
        }

        public void Select()
        {
            FabricEventManager.PostEvent(FabricEventName.UiAreaExplorationDestinationSelected);
            
            _journey.Destination = _destination;
        }
    }
}
