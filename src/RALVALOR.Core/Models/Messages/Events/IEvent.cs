using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Models.Messages.Events.Definitions.Effects;

namespace RALVALOR.Core.Models.Messages.Events
{
    public interface IEvent
    {
        IEventDefinition EventDefinition { get; }

        EventContext Context { get; }

        EventChainContext EventChainContext { get; }

        bool ConditionsFulfilled { get; }

        bool HasAgentsStage { get; }

        EventOptionConditionEvaluationResult EvaluateOptionCondition(EventOption option);

        IEnumerable<EventEffect> GetEffects(EventOption option);

        /// <summary>
        /// Applies the option's effects and closes the event; only once per trigger and only a fulfilled option.
        /// </summary>
        void ChooseOption(EventOption option);

        IObservable<EventOption> OnOptionChosenAsObservable();
    }
}
