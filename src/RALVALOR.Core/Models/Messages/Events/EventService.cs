using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Messages.Events;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Models.Messages.Events.Definitions.Effects;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Messages.Events
{
    public class EventService : IEventService
    {
        private readonly IEventsBalancing _eventsBalancing;
        private readonly IAgentService _agentService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly List<Event> _events;
        private readonly Subject<IEvent> _triggered = new();

        public EventService(IList<IEventDefinition> definitions, IEventsBalancing eventsBalancing,
            IAgentService agentService, IResourceAccountService resourceAccountService)
        {
            _eventsBalancing = eventsBalancing;
            _agentService = agentService;
            _resourceAccountService = resourceAccountService;
            Dictionary<EventId, EventChainContext> chainContexts = definitions.Select(definition => definition.EventChainId)
                .Distinct()
                .ToDictionary(id => id, _ => new EventChainContext());
            _events = definitions.Select(definition => new Event(definition, chainContexts[definition.EventChainId], this)).ToList();
        }

        public IReadOnlyList<IEvent> Events => _events;

        public IObservable<IEvent> OnTriggeredAsObservable()
        {
            return _triggered;
        }

        public void ShowEvent(EventId id)
        {
            Trigger(Get(id));
        }

        /// <summary>
        /// Triggers the events whose day has come and whose conditions hold, and on the days the balancing gives,
        /// one weighted event drawn by weight.
        /// </summary>
        public void StartDay(int day)
        {
            foreach (Event evt in _events.Where(evt => evt.EventDefinition is not WeightedEventDefinition && CanTrigger(evt, day)).ToList())
            {
                Trigger(evt);
            }

            if (day % DaysBetweenWeightedEvents == 0)
            {
                TriggerWeightedEvent(day);
            }
        }

        internal bool IsFulfilled(EventCondition condition)
        {
            return condition.Type switch
            {
                EventConditionType.MinimumAgents => ActiveAgentCount >= condition.Amount,
                EventConditionType.MinimumResource => GetResourceAmount(condition.ResourceType) >= condition.Amount,
                _ => throw new ArgumentOutOfRangeException(nameof(condition), condition.Type, null)
            };
        }

        internal void Apply(EventEffect effect)
        {
            switch (effect.Type)
            {
                case EventEffectType.ChangeResource:
                    ChangeResource(effect.ResourceType, effect.Amount);
                    break;
                case EventEffectType.TriggerEvent:
                    Trigger(Get(effect.EventId));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(effect), effect.Type, null);
            }
        }

        private static bool CanTrigger(Event evt, int day)
        {
            return !evt.HasTriggered && evt.EventDefinition.Day > 0 && evt.EventDefinition.Day <= day && evt.ConditionsFulfilled;
        }

        private void TriggerWeightedEvent(int day)
        {
            List<Event> candidates = _events.Where(evt => evt.EventDefinition is WeightedEventDefinition && CanTrigger(evt, day)).ToList();
            int roll = Random.Range(0, candidates.Sum(Weight));
            foreach (Event candidate in candidates)
            {
                roll -= Weight(candidate);
                if (roll < 0)
                {
                    Trigger(candidate);
                    return;
                }
            }
        }

        private static int Weight(Event evt)
        {
            return ((WeightedEventDefinition)evt.EventDefinition).Weight;
        }

        private Event Get(EventId id)
        {
            return _events.First(evt => evt.EventDefinition.Id.Equals(id));
        }

        /// <summary>
        /// Opens the event; if its conditions hold, its context takes the chain's quadrant and members, or the members
        /// its conditions pick, and passes them on to the chain.
        /// </summary>
        private void Trigger(Event evt)
        {
            if (evt.ConditionsFulfilled)
            {
                FillContext(evt);
            }

            evt.Open();
            _triggered.OnNext(evt);
        }

        private void FillContext(Event evt)
        {
            EventContext context = evt.Context;
            EventChainContext chainContext = evt.EventChainContext;
            context.QuadrantId = chainContext.Quadrant;
            context.Agents = chainContext.Agents;
            foreach (EventCondition condition in evt.EventDefinition.Conditions)
            {
                context.Count = condition.Amount;
                if (condition.Type == EventConditionType.MinimumAgents && !context.Agents.Any())
                {
                    context.Agents = DrawActiveAgents(condition.Amount);
                }
            }

            context.Agent = chainContext.Agent ?? context.Agents.FirstOrDefault();
            chainContext.Agent = context.Agent;
            chainContext.Agents = context.Agents;
        }

        private int DaysBetweenWeightedEvents =>
            throw new NotImplementedException("waits for: IEventsBalancing.DaysBetweenWeightedEvents (issue 9)");

        private int ActiveAgentCount => throw new NotImplementedException("waits for: IAgentService.ActiveAgents (issue 11)");

        private IEnumerable<Agent> DrawActiveAgents(int count)
        {
            throw new NotImplementedException("waits for: IAgentService.ActiveAgents and TakeRandom (issues 11, 9)");
        }

        private int GetResourceAmount(ResourceType resourceType)
        {
            throw new NotImplementedException("waits for: IResourceAccountService's amounts (issue 12)");
        }

        private void ChangeResource(ResourceType resourceType, int amount)
        {
            throw new NotImplementedException("waits for: IResourceAccountService's add and remove (issue 12)");
        }
    }
}
