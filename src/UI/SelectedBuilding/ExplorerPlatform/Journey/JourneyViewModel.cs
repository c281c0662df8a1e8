/*
 * Drives the journey section of a selected building from that building's journey. CurrentJourney
 * reads the building's Journey again inside Select, so a concluded journey leads to a fresh
 * subscription, and Switch drops the old inner stream. OngoingJourney filters that stream down to
 * the ongoing states, and most public streams map it to texts, class names, flags or portraits.
 * HasJourney must be true before any stream or Select is used, because they cast the building to
 * IJourneyBuilding.
 */
using System;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Assignments;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.JourneyWindow.Headline;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform.Journey
{
    public class JourneyViewModel
    {
        private readonly IBuilding _building;
        private readonly ISelectedJourneyService _selectedJourneyService;
        private readonly IQuadrantService _quadrantService;
        
        private static readonly LocaKey StartJourneyLocaKey = new(TableReferenceId.UI, "journey.startNew");
        private static readonly LocaKey StartJourneyDescriptionLocaKey = new(TableReferenceId.UI, "journey.startNew.description");
        
        private static readonly LocaKey JourneyDirectionExploringLocaKey = new (TableReferenceId.Buildings, "journeyDirection.exploring");
        private static readonly LocaKey JourneyDirectionReturningLocaKey = new (TableReferenceId.Buildings, "journeyDirection.returning");

        public JourneyViewModel(IBuilding building, ISelectedJourneyService selectedJourneyService, IQuadrantService quadrantService)
        {
            _building = building;
            _selectedJourneyService = selectedJourneyService;
            _quadrantService = quadrantService;
        }

        public bool HasJourney => _building is IJourneyBuilding;

        /// <summary>
        /// The open button is enabled only while no quadrant reports an unavailable status, and
        /// this is recomputed on every quadrant change. With no quadrants the count is zero, so the
        /// button is enabled.
        /// </summary>
        public IObservable<bool> OpenButtonEnabled => _quadrantService.OnAnyQuadrantChangedAsObservable()
            .Select(_ => _quadrantService.Quadrants.Count(quadrant => quadrant.Status.IsUnavailable()) == 0);
        
        public string StartJourneyButtonCaption => StartJourneyLocaKey.Localize();

        /// <summary>
        /// Given as a function, so the description is localized each time it is invoked rather than
        /// when this property is read.
        /// </summary>
        public Func<string> StartJourneyButtonDescription => () => StartJourneyDescriptionLocaKey.Localize();

        /// <summary>
        /// Only a journey in Loadout status shows the loadout part, and every other status maps to
        /// false.
        /// </summary>
        public IObservable<bool> LoadoutVisible => CurrentJourney
            .Select(journey => journey.Status == JourneyStatus.Loadout);

        public IObservable<bool> OngoingVisible => CurrentJourney
            .Select(journey => journey.Status is JourneyStatus.UnexploredOngoing or JourneyStatus.Traveling);
        
        public IObservable<string> OngoingBackgroundClassName => OngoingJourney
            .Select(journey =>
            {
                // An unexplored journey or one without events gets the Nothing background.
                // Otherwise the last event's background is used; with three events, for example,
                // that is Events[2].
                if (journey.Status == JourneyStatus.UnexploredOngoing || journey.Events.Count == 0)
                {
                    return BackgroundId.Nothing;
                }
                
                return journey.Events[^1].Background;
            })
            .Select(backgroundId => backgroundId.ToBackgroundStyleClassName());
        
        public IObservable<string> OngoingTitle => OngoingJourney.Localize(journey => journey.Destination.LocalizeHeadline(journey.JourneyNumber));

        /// <summary>
        /// A ReturnedAtStep of -1 selects the exploring text, and any other value, such as 0,
        /// selects the returning text.
        /// </summary>
        public IObservable<string> OngoingDirection => OngoingJourney.Localize(journey => journey.ReturnedAtStep != -1 ? JourneyDirectionReturningLocaKey.Localize() : JourneyDirectionExploringLocaKey.Localize());

        /// <summary>
        /// New portrait view models are built from the explorer registration's registrants each
        /// time an ongoing journey is emitted.
        /// </summary>
        public IObservable<System.Collections.Generic.IEnumerable<UI.Agents.AgentPortraitViewModel>> Explorers => OngoingJourney.Select(journey =>
            journey.Explorers.Registration.Registrants.Select(agent => new UI.Agents.AgentPortraitViewModel(agent)));
        
        /// <summary>
        /// Journeys whose explorers have no fear value are filtered out, so no update is produced
        /// for them.
        /// </summary>
        public IObservable<string> OngoingFear => OngoingJourney
            .Where(journey => journey.Explorers.Fear.HasValue)
            .Select(journey => EmoticonExtensions.ToSprite(Emoticon.Fear) + " " + journey.Explorers.Fear.Value.ColorizeFear());
        
        /// <summary>
        /// Journeys whose explorers have no discontent value are filtered out, so no update is
        /// produced for them.
        /// </summary>
        public IObservable<string> OngoingDiscontent => OngoingJourney
            .Where(journey => journey.Explorers.Discontent.HasValue)
            .Select(journey => EmoticonExtensions.ToSprite(Emoticon.Discontent) + " " + journey.Explorers.Discontent.Value.ColorizeFear());

        public string SectorsUncoveredName => JourneyHeadlineViewModel.SectorsUncoveredNameLocaKey.Localize();
        public IObservable<string> SectorsUncoveredValue => OngoingJourney
            .Localize(journey => JourneyHeadlineViewModel.SectorsUncoveredValueLocaKey
                .Format(new {sectors = journey.SectorsExplored}));
        
        /// <summary>
        /// Passes only UnexploredOngoing and Traveling journeys, the same states as OngoingVisible,
        /// so the ongoing streams stay silent while a journey is in loadout.
        /// </summary>
        private IObservable<IJourney> OngoingJourney => CurrentJourney
            .Where(journey => journey.Status is JourneyStatus.UnexploredOngoing or JourneyStatus.Traveling);

        // The building's journey, then the next one once it is concluded.
        private IObservable<IJourney> CurrentJourney => ((IJourneyBuilding)_building).Journey.OnChangedAsObservable()
            .Select(journey => journey.IsConcluded ? CurrentJourney : Observable.Return(journey)).Switch();

        public void Select()
        {
            _selectedJourneyService.Select(((IJourneyBuilding)_building).Journey);
        }
    }
}
