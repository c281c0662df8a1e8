/*
 * Describes one option of a journey event as data: an id, an optional condition with its item, the
 * costs and the possible outcomes, plus a Unity-serialized class implementing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Options
{
    public interface IJourneyEventOptionDefinition
    {
        /// <summary>
        /// Used in localization keys, and when restoring a saved event, to find the chosen option
        /// again.
        /// </summary>
        string Id { get; }

        JourneyEventOptionCondition Condition { get; }

        /// <summary>
        /// The item the <see cref="JourneyEventOptionCondition.JourneyItem"/> condition asks for.
        /// </summary>
        JourneyItem ConditionJourneyItem { get; }

        IReadOnlyList<JourneyEventOptionCostDefinition> Costs { get; }

        IReadOnlyList<IJourneyEventOutcomeDefinition> Outcomes { get; }
    }

    [Serializable]
    public class JourneyEventOptionDefinition : IJourneyEventOptionDefinition
    {
        [SerializeField] private string id;
        [SerializeField] private JourneyEventOptionCondition condition;
        /// <summary>
        /// Read only by the JourneyItem condition and ignored under the others.
        /// </summary>
        [SerializeField] private JourneyItem conditionJourneyItem;
        [SerializeField] private List<JourneyEventOptionCostDefinition> costs = new();
        [SerializeField] private List<JourneyEventOutcomeDefinition> outcomes = new();

        public string Id => id;

        public JourneyEventOptionCondition Condition => condition;

        public JourneyItem ConditionJourneyItem => conditionJourneyItem;

        /// <summary>
        /// Returns the serialized list itself, while Outcomes builds a new list on each read.
        /// </summary>
        public IReadOnlyList<JourneyEventOptionCostDefinition> Costs => costs;

        /// <summary>
        /// Restoring a saved event searches this list by outcome id with First.
        /// </summary>
        public IReadOnlyList<IJourneyEventOutcomeDefinition> Outcomes => outcomes.Cast<IJourneyEventOutcomeDefinition>().ToList();
    }
}
