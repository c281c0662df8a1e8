/*
 * Owns the events built from the given definitions, with one shared context per chain. It triggers
 * plain events once their day has come and a weighted event on the days the balancing gives. It
 * checks conditions against the active members and the center's resource account, applies option
 * effects, and saves which events triggered and which are still open. Triggering fills an event's
 * context, opens it and publishes it; Event.ChooseOption closes it and calls back into Apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Messages.Events;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Models.Messages.Events.Definitions.Effects;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Messages.Events
{
    public class EventService : IEventService, ITimeDependent, IPersistentService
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
            // Distinct works because EventId compares by value, and every event whose EventChainId
            // matches gets the same context object.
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
            // ShowEvent triggers the event even when its day, its conditions or an earlier trigger
            // would stop StartDay, and it throws if the id is unknown.
            Trigger(Get(id));
        }

        /// <summary>
        /// A day starts with the first round and with each end of a day.
        /// </summary>
        public void DoTick(Tick tick)
        {
            if (tick.Round == 1 || tick.IsEndOfDay)
            {
                StartDay(tick.Days);
            }
        }

        public void WriteTo(GameData gameData)
        {
            // Only ids are saved, not the events' contexts or chain contexts, so a reopened event
            // fills its context afresh from the current state.
            gameData.eventsAndDisasters.triggeredEvents = _events.Where(evt => evt.HasTriggered).Select(Name).ToList();
            gameData.eventsAndDisasters.openEvents = _events.Where(evt => evt.IsOpen).Select(Name).ToList();
        }

        /// <summary>
        /// The events that were open open again once the whole run is restored.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            foreach (Event evt in _events)
            {
                // Events missing from the saved list are reset to not triggered, so StartDay may
                // trigger them again.
                evt.HasTriggered = gameData.eventsAndDisasters.triggeredEvents.Contains(Name(evt));
                if (gameData.eventsAndDisasters.openEvents.Contains(Name(evt)))
                {
                    TickScheduler.Instance.Schedule(() => Trigger(evt));
                }
            }
        }

        private static string Name(Event evt)
        {
            return evt.EventDefinition.Id.ToString();
        }

        /// <summary>
        /// Triggers the events whose day has come and whose conditions hold, and on the days the balancing gives,
        /// one weighted event drawn by weight.
        /// </summary>
        private void StartDay(int day)
        {
            // The candidates are fixed before any trigger. A triggered event is skipped on later
            // days because HasTriggered is set, even while it stays open.
            foreach (Event evt in _events.Where(evt => evt.EventDefinition is not WeightedEventDefinition && CanTrigger(evt, day)).ToList())
            {
                Trigger(evt);
            }

            // For example, with DaysBetweenWeightedEvents of 3, days 3, 6 and 9 draw a weighted
            // event.
            if (day % _eventsBalancing.DaysBetweenWeightedEvents == 0)
            {
                TriggerWeightedEvent(day);
            }
        }

        internal bool IsFulfilled(EventCondition condition)
        {
            // MinimumAgents counts the active members of all quadrants together.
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
                // TriggerEvent opens the named event at once, skipping its day and trigger checks.
                // The event fills its context from the chain context that its own EventChainId
                // selects.
                case EventEffectType.TriggerEvent:
                    Trigger(Get(effect.EventId));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(effect), effect.Type, null);
            }
        }

        private static bool CanTrigger(Event evt, int day)
        {
            // Day 0 marks events that only another event triggers, so they never pass here; events
            // past their day still trigger once their conditions hold.
            return !evt.HasTriggered && evt.EventDefinition.Day > 0 && evt.EventDefinition.Day <= day && evt.ConditionsFulfilled;
        }

        private void TriggerWeightedEvent(int day)
        {
            List<Event> candidates = _events.Where(evt => evt.EventDefinition is WeightedEventDefinition && CanTrigger(evt, day)).ToList();
            // For example, weights 1 and 3 make a total of 4. A roll of 0 falls below zero after
            // the first weight and picks the first event; a roll of 1, 2 or 3 picks the second.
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
            // The cast holds because only weighted candidates are weighed.
            return ((WeightedEventDefinition)evt.EventDefinition).Weight;
        }

        private Event Get(EventId id)
        {
            // First throws for an id that no definition has.
            return _events.First(evt => evt.EventDefinition.Id.Equals(id));
        }

        /// <summary>
        /// Opens the event; if its conditions hold, its context takes the chain's quadrant and members, or the members
        /// its conditions pick, and passes them on to the chain.
        /// </summary>
        private void Trigger(Event evt)
        {
            // An event whose conditions fail still opens, keeping whatever context it had.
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
                // Count ends as the last condition's amount: a condition of 3 members followed by
                // one of 50 of a resource leaves it at 50.
                context.Count = condition.Amount;
                // Members are drawn only if the chain has none yet, so later events of a chain
                // keep the first event's members.
                if (condition.Type == EventConditionType.MinimumAgents && !context.Agents.Any())
                {
                    context.Agents = DrawActiveAgents(condition.Amount);
                }
            }

            context.Agent = chainContext.Agent ?? context.Agents.FirstOrDefault();
            // Writing back hands the agent and the members to the chain's later events.
            chainContext.Agent = context.Agent;
            chainContext.Agents = context.Agents;
        }

        private int ActiveAgentCount => _agentService.ActiveAgents.Count;

        private IEnumerable<Agent> DrawActiveAgents(int count)
        {
            return _agentService.ActiveAgents.TakeRandom(count);
        }

        private int GetResourceAmount(ResourceType resourceType)
        {
            // The amount is truncated, so holding 4.9 fails a condition of 5.
            return (int)_resourceAccountService.Center.Amount(resourceType);
        }

        private void ChangeResource(ResourceType resourceType, int amount)
        {
            if (amount >= 0)
            {
                _resourceAccountService.Center.Add(resourceType, amount);
            }
            else
            {
                // A negative amount is passed to RemoveUpTo as its positive size, so -20 becomes
                // 20.
                _resourceAccountService.Center.RemoveUpTo(resourceType, -amount);
            }
        }
    }
}
