using System;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
    public enum JourneyEventEffectType
    {
        /// <summary>
        /// The explorers' fear changes by the amount.
        /// </summary>
        Fear,
        /// <summary>
        /// The explorers' discontent changes by the amount.
        /// </summary>
        Discontent,
        /// <summary>
        /// The explorers find the amount of the resource.
        /// </summary>
        Resource,
        /// <summary>
        /// The explorers find the journey item.
        /// </summary>
        GetJourneyItem,
        /// <summary>
        /// One of the explorers dies.
        /// </summary>
        LoseRandomExplorer
    }

    [Serializable]
    public class JourneyEventEffectDefinition
    {
        [SerializeField] private JourneyEventEffectType type;
        [SerializeField] private float amount;
        [SerializeField] private ResourceType resourceType;
        [SerializeField] private JourneyItem journeyItem;

        public IJourneyEventEffectResult CreateResult()
        {
            return type == JourneyEventEffectType.GetJourneyItem
                ? new GetJourneyItemEffectResult(journeyItem)
                : new JourneyEventEffectResultTextOnly(type, amount, resourceType);
        }
    }
}
