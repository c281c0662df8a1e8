/*
 * Decides whether a journey event option's condition is met by a journey, using serialized
 * thresholds for the explorers' fear and discontent.
 */
using System;
using RALVALOR.Core.Models.Journeys.Inventory;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Conditions
{
    public interface IJourneyEventOptionConditions
    {
        bool IsMet(IJourneyEventOptionDefinition option, IJourney journey);
    }

    /// <summary>
    /// Where the explorers' fear and discontent count as low or high.
    /// </summary>
    [Serializable]
    public class JourneyEventOptionConditions : IJourneyEventOptionConditions
    {
        /// <summary>
        /// Both low and high bounds are inclusive; values between them meet neither condition, so
        /// with the defaults, a fear of 45 is neither low nor high.
        /// </summary>
        [SerializeField] private float lowFearMaximum = 30f;
        [SerializeField] private float highFearMinimum = 60f;
        [SerializeField] private float lowDiscontentMaximum = 30f;
        [SerializeField] private float highDiscontentMinimum = 60f;

        public bool IsMet(IJourneyEventOptionDefinition option, IJourney journey)
        {
            var explorers = journey.Explorers;
            // JourneyItem needs at least one of the option's item in the inventory, and a
            // condition value outside the enum throws ArgumentOutOfRangeException.
            return option.Condition switch
            {
                JourneyEventOptionCondition.None => true,
                JourneyEventOptionCondition.JourneyItem =>
                    journey.Inventory.Amount(new JourneyItemInventorySlotIdentifier(option.ConditionJourneyItem)) > 0,
                JourneyEventOptionCondition.LowFear => explorers.Fear <= lowFearMaximum,
                JourneyEventOptionCondition.HighFear => explorers.Fear >= highFearMinimum,
                JourneyEventOptionCondition.LowDiscontent => explorers.Discontent <= lowDiscontentMaximum,
                JourneyEventOptionCondition.HighDiscontent => explorers.Discontent >= highDiscontentMinimum,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}
