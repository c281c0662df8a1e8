using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Events.Categories
{
    /// <summary>
    /// Events that can happen on journeys to the given destinations.
    /// </summary>
    [Serializable]
    public class JourneyEventCategory
    {
        [SerializeField] private List<JourneyDestination> destinations = new();
        [SerializeField] private List<JourneyEventDefinition> events = new();

        public IReadOnlyList<JourneyDestination> Destinations => destinations;

        public IReadOnlyList<JourneyEventDefinition> Events => events;
    }
}
