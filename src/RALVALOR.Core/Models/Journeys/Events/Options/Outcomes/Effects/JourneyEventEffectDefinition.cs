/*
 * Serialized settings of one effect. CreateResult turns them into a new result on each call: an
 * item result holding the journey item for GetJourneyItem, and a text result holding type, amount
 * and resource type for every other type.
 */
using System;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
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
