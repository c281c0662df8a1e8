/*
 * Ties a perk definition to the journey item that grants it. The item is read from a serialized
 * field and exposed through Item.
 */
using System;
using RALVALOR.Core.Models.Journeys;
using UnityEngine;

namespace RALVALOR.Core.Models.Perks.Definitions
{
    /// <summary>
    /// The perk a journey item gives.
    /// </summary>
    public interface IJourneyItemPerkDefinition : IPerkDefinition
    {
        JourneyItem Item { get; }
    }

    [Serializable]
    public class JourneyItemPerkDefinition : PerkDefinition, IJourneyItemPerkDefinition
    {
        /// <summary>
        /// Set only through serialized data; there is no setter.
        /// </summary>
        [SerializeField] private JourneyItem item;

        public JourneyItem Item => item;
    }
}
