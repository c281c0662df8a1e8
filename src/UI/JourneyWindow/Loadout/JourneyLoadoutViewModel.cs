/*
 * Exposes the journey state the loadout panel needs: visibility during Loadout status, localized
 * texts, a destinations view model, whether the journey can start, and a hint for the start
 * button. StartJourney checks CanBeStarted again before the sound and the Start call, so a click
 * that arrives when starting is not allowed changes nothing.
 */
using System;
using System.Linq;
using RALVALOR.Core.Util;
using UnityEngine.UIElements;
using UniRx;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Game.UI.JourneyWindow.Loadout.Destinations;

namespace RALVALOR.Game.UI.JourneyWindow.Loadout
{
    public class JourneyLoadoutViewModel
    {
        private static readonly LocaKey NoExplorersAddedLocaKey = new(TableReferenceId.UserInterface, "journeyStatus.Loadout.action.hints.noExplorersAdded");
        private static readonly LocaKey NoResourcesAddedLocaKey = new(TableReferenceId.UserInterface, "journeyStatus.Loadout.action.hints.noResourcesAdded");
        
        private readonly IJourney _journey;

        public IObservable<bool> IsVisible => _journey.OnChangedAsObservable().Select(_ => _journey.Status == JourneyStatus.Loadout);
        
        public string Description => JourneyStatus.Loadout.ToDescriptionLocaKey().Localize();
        
        /// <summary>
        /// A new destinations view model is created on each read.
        /// </summary>
        public JourneyDestinationsViewModel DestinationsViewModel => new(_journey);
        
        public string StartJourneyButtonLabel => JourneyStatus.Loadout.ToActionLocaKey().Localize().ToAllcaps();

        public IObservable<bool> JourneyCanBeStarted => _journey.OnCanBeStartedAsObservable();

        /// <summary>
        /// The hint is re-evaluated whenever the can-start stream or the inventory changes, and the
        /// first failing check picks it. For example, a journey that can start but has an empty
        /// inventory gets the no-resources hint, and one that passes both checks gets an empty
        /// string.
        /// </summary>
        public IObservable<Func<string>> JourneyStartJourneyButtonHints =>
            _journey.OnCanBeStartedAsObservable().Select(_ => Unit.Default)
                .Merge(_journey.Inventory.OnChangedAsObservable())
                .Select<Unit, Func<string>>(_ =>
                {
                    // Each branch returns a function, so the text is localized only when the
                    // tooltip asks for it.
                    if (!_journey.CanBeStarted)
                    {
                        return () => NoExplorersAddedLocaKey.Localize();
                    }

                    if (!_journey.Inventory.HasAny)
                    {
                        return () => NoResourcesAddedLocaKey.Localize();
                    }

                    return () => string.Empty;
                });

        public JourneyLoadoutViewModel(IJourney journey)
        {
            _journey = journey;
        }
        
        public void StartJourney()
        {
            if (_journey.CanBeStarted)
            {
                FabricEventManager.PostEvent(FabricEventName.UiAreaExplorationLoadoutStartJourneyClick);
                _journey.Start();
            }
        }

        public void StartJourneyHover() => FabricEventManager.PostEvent(FabricEventName.UiAreaExplorationLoadoutStartJourneyHover);
    }
}
