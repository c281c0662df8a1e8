/*
 * One possible outcome of an option: a weight for the draw and a list of effect definitions,
 * serialized by Unity through the class below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes
{
    public interface IJourneyEventOutcomeDefinition
    {
        string Id { get; }

        /// <summary>
        /// Its weight against the option's other outcomes.
        /// </summary>
        float Probability { get; }

        IEnumerable<IJourneyEventEffectResult> CreateEffectResults();
    }

    [Serializable]
    public class JourneyEventOutcomeDefinition : IJourneyEventOutcomeDefinition
    {
        [SerializeField] private string id;
        /// <summary>
        /// Weights default to 1, so outcomes left at the default are equally likely.
        /// </summary>
        [SerializeField] private float probability = 1f;
        [SerializeField] private List<JourneyEventEffectDefinition> effects = new();

        public string Id => id;

        public float Probability => probability;

        public IEnumerable<IJourneyEventEffectResult> CreateEffectResults()
        {
            // Lazy: each enumeration builds new results, which is why JourneyEventOutcome copies
            // them into a list once.
            return effects.Select(effect => effect.CreateResult());
        }
    }
}
