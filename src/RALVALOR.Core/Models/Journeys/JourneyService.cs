/*
 * Runs one journey per building and routes its outcomes. A journey is made on first request, or
 * when the building's last one has concluded, and is numbered one higher than that one. It is
 * filled from saved data when an entry matches the building's centre. Each journey's status and
 * event streams are forwarded to this service's subjects. A conclusion with the explorers home
 * grants the perks of carried items and explores the reached sectors in the destination's
 * quadrant. Saved entries not yet claimed are held aside and written back along with the
 * unconcluded journeys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Categories;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The journeys of the explorers' buildings; the journey items brought home give the tribe their perks and the
    /// sectors reached on the way are explored. A saved journey is taken over by its building's journey, now or once
    /// the building asks for it.
    /// </summary>
    public class JourneyService : IJourneyService, ITimeDependent, IPersistentService
    {
        private readonly JourneyEventCategories _eventCategories;
        private readonly IJourneyEventOptionConditions _optionConditions;
        private readonly IPerkService _perkService;
        private readonly IList<IJourneyItemPerkDefinition> _itemDefinitions;
        private readonly IAgentService _agentService;
        private readonly ISectorExplorationService _sectorExplorationService;
        private readonly IJourneyInventory _centerAccountInventory;
        /// <summary>
        /// Saved journeys read but not yet matched to a building; an entry is removed once taken
        /// over, so it is restored only once.
        /// </summary>
        private readonly List<JourneysData.JourneyData> _saved = new();
        /// <summary>
        /// One journey per building; a new one replaces the building's concluded one.
        /// </summary>
        private readonly Dictionary<IBuilding, Journey> _journeys = new();
        private readonly Subject<IJourney> _journeyStatusChanged = new();
        private readonly Subject<IJourneyEvent> _journeyEventTriggered = new();

        public JourneyService(JourneyEventCategories eventCategories, IJourneyEventOptionConditions optionConditions,
            IResourceAccountService resourceAccountService, IPerkService perkService, IList<IJourneyItemPerkDefinition> itemDefinitions,
            IAgentService agentService, ISectorExplorationService sectorExplorationService)
        {
            _agentService = agentService;
            _sectorExplorationService = sectorExplorationService;
            _eventCategories = eventCategories;
            _optionConditions = optionConditions;
            _perkService = perkService;
            _itemDefinitions = itemDefinitions;
            // One inventory over the centre's resource account, shared by every journey created
            // here.
            _centerAccountInventory = new CenterAccountJourneyInventory(resourceAccountService.Center);
        }

        public IJourney GetJourney(IBuilding building)
        {
            if (!_journeys.TryGetValue(building, out var journey) || journey.IsConcluded)
            {
                // The number follows the previous journey: with none, null + 1 stays null and
                // gives 1; after a concluded third journey it is 4.
                journey = CreateJourney(building, journey?.JourneyNumber + 1 ?? 1);
                RestoreIfSaved(journey);
            }

            return journey;
        }

        public void ForceNextStep()
        {
            // A copy of the values is walked, so the dictionary can change during the loop without
            // breaking the enumeration.
            foreach (var journey in _journeys.Values.ToList())
            {
                journey.NextStep();
            }
        }

        public void DoTick(Tick tick)
        {
            foreach (var journey in _journeys.Values.ToList())
            {
                journey.DoTick();
            }
        }

        public void WriteTo(GameData gameData)
        {
            // Concluded journeys are dropped. Unclaimed saved entries are appended, so a journey
            // whose building has not asked for it yet survives another save.
            gameData.journeys.journeys = _journeys.Values.Where(journey => !journey.IsConcluded).Select(journey => journey.ToData())
                .Concat(_saved).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            // Journeys that already exist are matched now; entries for buildings that ask later
            // are matched in GetJourney.
            _saved.AddRange(gameData.journeys.journeys);
            _journeys.Values.ToList().ForEach(RestoreIfSaved);
        }

        public IObservable<IJourney> OnJourneyStatusChangedAsObservable()
        {
            return _journeyStatusChanged;
        }

        public IObservable<IJourneyEvent> OnJourneyEventTriggeredAsObservable()
        {
            return _journeyEventTriggered;
        }

        private Journey CreateJourney(IBuilding building, int journeyNumber)
        {
            var journey = new Journey(journeyNumber, building, new JourneyExplorers(building, _eventCategories.ExplorerSlots),
                _centerAccountInventory, _eventCategories, _optionConditions);
            journey.OnStatusChangedAsObservable().Subscribe(_journeyStatusChanged.OnNext);
            // Item perks and sector exploration happen only on a status change that leaves the
            // journey concluded with its explorers home.
            journey.OnStatusChangedAsObservable()
                .Where(_ => journey.IsConcluded && journey.Status == JourneyStatus.FinishedReachedHome)
                .Subscribe(_ =>
                {
                    GiveItemPerks(journey.Inventory);
                    _sectorExplorationService.Explore(journey.Destination.ToQuadrantId(), journey.SectorsExplored);
                });
            journey.OnEventTriggeredAsObservable().Subscribe(_journeyEventTriggered.OnNext);
            _journeys[building] = journey;
            return journey;
        }

        private void RestoreIfSaved(Journey journey)
        {
            // Matches the building's centre against the saved q and r; the first matching entry
            // wins.
            var saved = _saved.FirstOrDefault(data => journey.Building.Center == new Position(data.q, data.r));
            if (saved != null)
            {
                _saved.Remove(saved);
                journey.Restore(saved, _agentService);
            }
        }

        private void GiveItemPerks(IJourneyInventory inventory)
        {
            // Each definition whose item is held in an amount above zero adds its perk type once,
            // however many copies were carried.
            foreach (var definition in _itemDefinitions.Where(definition =>
                         inventory.Amount(new JourneyItemInventorySlotIdentifier(definition.Item)) > 0))
            {
                _perkService.Add(definition.Type);
            }
        }
    }
}
