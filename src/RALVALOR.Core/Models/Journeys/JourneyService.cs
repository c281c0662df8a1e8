using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Categories;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Inventory;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    public class JourneyService : IJourneyService
    {
        private readonly JourneyEventCategories _eventCategories;
        private readonly IJourneyEventOptionConditions _optionConditions;
        private readonly Dictionary<IBuilding, Journey> _journeys = new();
        private readonly Subject<IJourney> _journeyStatusChanged = new();
        private readonly Subject<IJourneyEvent> _journeyEventTriggered = new();

        public JourneyService(JourneyEventCategories eventCategories, IJourneyEventOptionConditions optionConditions)
        {
            _eventCategories = eventCategories;
            _optionConditions = optionConditions;
        }

        public IJourney GetJourney(IBuilding building)
        {
            if (!_journeys.TryGetValue(building, out var journey) || journey.IsConcluded)
            {
                journey = CreateJourney(building, journey?.JourneyNumber + 1 ?? 1);
                _journeys[building] = journey;
            }

            return journey;
        }

        public void ForceNextStep()
        {
            foreach (var journey in _journeys.Values)
            {
                journey.NextStep();
            }
        }

        public void DoTick()
        {
            foreach (var journey in _journeys.Values)
            {
                journey.DoTick();
            }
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
            var journey = new Journey(
                journeyNumber,
                building,
                new JourneyExplorers(ExplorerRegistration(building)),
                CenterAccountInventory(),
                _eventCategories,
                _optionConditions);
            journey.OnStatusChangedAsObservable().Subscribe(_journeyStatusChanged.OnNext);
            journey.OnEventTriggeredAsObservable().Subscribe(_journeyEventTriggered.OnNext);
            return journey;
        }

        private static IRegistration<Agent> ExplorerRegistration(IBuilding building)
        {
            throw new NotImplementedException("waits for: the building's registration of explorers (issue 12)");
        }

        private static IJourneyInventory CenterAccountInventory()
        {
            throw new NotImplementedException("waits for: IResourceAccountService.Center as a journey inventory (issue 12)");
        }
    }
}
