/*
 * A live event built from its definition. The EventService triggers it, which opens it, and the
 * player closes it by choosing an option whose conditions hold. That choice applies the option's
 * effects and then notifies subscribers. Conditions and effects are checked and applied through
 * the owning service, and the events of one chain share one EventChainContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Models.Messages.Events.Definitions.Effects;
using UniRx;

namespace RALVALOR.Core.Models.Messages.Events
{
    public class Event : IEvent
    {
        private readonly EventService _eventService;
        private readonly Subject<EventOption> _optionChosen = new();
        private bool _isOpen;

        public Event(IEventDefinition definition, EventChainContext eventChainContext, EventService eventService)
        {
            EventDefinition = definition;
            EventChainContext = eventChainContext;
            _eventService = eventService;
        }

        public IEventDefinition EventDefinition { get; }

        public EventContext Context { get; } = new();

        public EventChainContext EventChainContext { get; }

        public bool HasTriggered { get; internal set; }

        /// <summary>
        /// Whether the event is open: triggered, and no option chosen yet.
        /// </summary>
        internal bool IsOpen => _isOpen;

        /// <summary>
        /// An event without conditions counts as fulfilled, since All is true for an empty list.
        /// </summary>
        public bool ConditionsFulfilled => EventDefinition.Conditions.All(_eventService.IsFulfilled);

        /// <summary>
        /// Whether the event has members to show on a background that can show them.
        /// </summary>
        public bool HasAgentsStage => Context.AllAgents.Count > 0 && EventDefinition.BackgroundId.SupportsAgentStage();

        public EventOptionConditionEvaluationResult EvaluateOptionCondition(EventOption option)
        {
            EventOptionDefinition definition = GetOptionDefinition(option);
            // An option without conditions is always Fulfilled.
            if (definition.Conditions.All(_eventService.IsFulfilled))
            {
                return EventOptionConditionEvaluationResult.Fulfilled;
            }

            return definition.HiddenIfFailed ? EventOptionConditionEvaluationResult.Hidden : EventOptionConditionEvaluationResult.Failed;
        }

        public IEnumerable<EventEffect> GetEffects(EventOption option)
        {
            return GetOptionDefinition(option).Effects;
        }

        public void ChooseOption(EventOption option)
        {
            // Choosing on a closed event, or choosing a failed or hidden option, does nothing, so
            // an event applies its effects at most once per opening.
            if (!_isOpen || EvaluateOptionCondition(option) != EventOptionConditionEvaluationResult.Fulfilled)
            {
                return;
            }

            // The event closes before the effects run, so a TriggerEvent effect that reopens this
            // same event leaves it open, and a repeated choice made during the effects is refused.
            _isOpen = false;
            foreach (EventEffect effect in GetEffects(option))
            {
                _eventService.Apply(effect);
            }

            _optionChosen.OnNext(option);
        }

        public IObservable<EventOption> OnOptionChosenAsObservable()
        {
            return _optionChosen;
        }

        internal void Open()
        {
            HasTriggered = true;
            _isOpen = true;
        }

        private EventOptionDefinition GetOptionDefinition(EventOption option)
        {
            // First throws if the definition has no entry for the option.
            return EventDefinition.Options.First(definition => definition.Option == option);
        }
    }
}
