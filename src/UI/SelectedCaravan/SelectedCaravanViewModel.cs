/*
 * Supplies the data and actions shown by the selected-caravan panel for all caravan kinds. Name
 * and origin are abstract. Trade routes, passengers and trade resources have virtual defaults that
 * report nothing (false, an empty sequence, an empty string), so a subclass overrides only what
 * its caravan shows. UI actions play a Fabric interaction sound and then call the caravan
 * selection or camera service. Storage contents and the current behaviour step are observables
 * that are localized again on every emission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Localization;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Audio;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Agents;
using UniRx;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public abstract class SelectedCaravanViewModel
    {
        private readonly ICaravan _caravan;
        private readonly ISelectedCaravanService _selectedCaravanService;
        private readonly ICameraRepositionService _cameraRepositionService;

        public abstract string CaravanName { get; }
        public abstract string Origin { get; }

        protected SelectedCaravanViewModel(ICaravan caravan, ISelectedCaravanService selectedCaravanService,
            ICameraRepositionService cameraRepositionService)
        {
            _caravan = caravan;
            _selectedCaravanService = selectedCaravanService;
            _cameraRepositionService = cameraRepositionService;
        }

        /// <summary>
        /// Plays the click sound, then moves the camera slowly to the caravan's position as read at
        /// call time.
        /// </summary>
        public void Focus()
        {
            FabricEventManager.PostEvent(FabricEventName.UIInteraction, EventAction.PlaySound);
            _cameraRepositionService.RepositionSlow(_caravan.CurrentPosition);
        }

        /// <summary>
        /// Read once by the view at bind time to show or hide both cycling buttons.
        /// </summary>
        public bool CanSelectNextOrPrevious => _selectedCaravanService.CanChangeSelection;
        public void SelectNext()
        {
            FabricEventManager.PostEvent(FabricEventName.UIInteraction, EventAction.PlaySound);
            _selectedCaravanService.SelectNext();
        }

        /// <summary>
        /// Built as a delegate so the localized label and the hotkey are read each time the tooltip
        /// asks; the result is the localized word passed through ToWhite, followed by the hotkey in
        /// parentheses.
        /// </summary>
        public Func<string> SelectNextDescription => () =>
            $"{LocaKeys.Next.Localize().ToWhite()} ({_selectedCaravanService.SelectNextHotKey})";

        public void SelectPrevious()
        {
            FabricEventManager.PostEvent(FabricEventName.UIInteraction, EventAction.PlaySound);
            _selectedCaravanService.SelectPrevious();
        }
        public Func<string> SelectPreviousDescription => () =>
            $"{LocaKeys.Previous.Localize().ToWhite()} ({_selectedCaravanService.SelectPreviousHotKey})";


        /// <summary>
        /// Kebab-case names of every CaravanType value, which the view strips from the root before
        /// adding TypeClassName.
        /// </summary>
        public IEnumerable<string> TypeClassNamesToRemove =>
            Enums.GetValues<CaravanType>().Select(type => type.ToKebabCase());
        
        public string TypeClassName => _caravan.Type.ToKebabCase();
        
        public string Destination => _caravan.Destination.ToNameLocaKey().Localize();
        /// <summary>
        /// By default the trade-route button stays disabled and opening a trade route does nothing.
        /// </summary>
        public virtual IObservable<bool> CanOpenTradeRoute => Observable.Return(false);
        public virtual void OpenTradeRoute()
        {
        }

        public virtual IObservable<bool> HasPassengers =>
            Observable.Return(false);
        /// <summary>
        /// Observable.Empty completes without emitting, so by default the passenger list receives
        /// no items.
        /// </summary>
        public virtual IObservable<IEnumerable<AgentPortraitViewModel>> Passengers =>
            Observable.Empty<IEnumerable<AgentPortraitViewModel>>();
        public virtual string AgentsDescription => string.Empty;
        public virtual string PassengersTitle => string.Empty;
        /// <summary>
        /// Each storage change emits a freshly localized description of the storage for the label.
        /// </summary>
        public IObservable<string> ResourceStorage =>
            _caravan.ResourceStorage.OnChangedAsObservable()
                .Localize(resourceStorage => resourceStorage.Localize());
        public virtual IObservable<bool> HasTradeResources => Observable.Return(false);
        public virtual IObservable<IEnumerable<TradeResourceViewModel>> OutboundTradeResources => Observable.Empty<IEnumerable<TradeResourceViewModel>>();
        public virtual IObservable<IEnumerable<TradeResourceViewModel>> InboundTradeResources => Observable.Empty<IEnumerable<TradeResourceViewModel>>();
        
        /// <summary>
        /// Each behaviour step change is mapped to the localized name of the new step for the
        /// status label.
        /// </summary>
        public IObservable<string> CurrentBehaviorStep => _caravan.OnCurrentBehaviourStepChangedAsObservable()
            .Localize(behaviourStep => behaviourStep.ToNameLocaKey().Localize());
    }
}
