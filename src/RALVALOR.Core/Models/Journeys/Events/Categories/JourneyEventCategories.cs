using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Categories
{
    /// <summary>
    /// The journey events, by category, how often they come, who goes and how much a journey carries.
    /// </summary>
    [Serializable]
    public class JourneyEventCategories
    {
        [SerializeField] private int ticksPerStep = 40;
        [SerializeField] private int inventoryCapacity = 6;
        [SerializeField] private int explorerSlots = 3;
        [SerializeField] private List<JourneyEventCategory> categories = new();

        /// <summary>
        /// Ticks between two steps of a journey (an event or, on the way back, home).
        /// </summary>
        public int TicksPerStep => ticksPerStep;

        /// <summary>
        /// Slots of a journey's inventory and of its rewards.
        /// </summary>
        public int InventoryCapacity => inventoryCapacity;

        /// <summary>
        /// How many members a journey takes.
        /// </summary>
        public int ExplorerSlots => explorerSlots;

        public IReadOnlyList<IJourneyEventDefinition> AllEvents =>
            categories.SelectMany(category => category.Events).Cast<IJourneyEventDefinition>().ToList();

        public IReadOnlyList<IJourneyEventDefinition> GetEvents(JourneyDestination destination)
        {
            return categories.Where(category => category.Destinations.Contains(destination))
                .SelectMany(category => category.Events).Cast<IJourneyEventDefinition>().ToList();
        }
    }
}
