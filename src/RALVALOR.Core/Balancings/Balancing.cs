using System;
using System.Collections.Generic;
using RALVALOR.Core.Balancings.Messages.Events;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Weather;
using UnityEngine;

namespace RALVALOR.Core.Balancings
{
    /// <summary>
    /// The numbers the game is balanced by: of the events, of the agents' basic traits, and the acts of a run.
    /// </summary>
    [Serializable]
    public class Balancing
    {
        [SerializeField] private EventsBalancing events = new();
        [SerializeField] private BasicTraitsBalancing basicTraits = new();
        [SerializeField] private List<ActDefinition> acts = new();
        [SerializeField] private MapBalancing map = new();
        [SerializeField] private TribeBalancing tribe = new();
        [SerializeField] private CaravansBalancing caravans = new();
        [SerializeField] private BuildingDefinitions buildings = new();
        [SerializeField] private MonumentDefinition monument = new();
        [SerializeField] private WeatherBalancing weather = new();

        public IEventsBalancing Events => events;

        public BasicTraitsBalancing BasicTraits => basicTraits;

        /// <summary>
        /// The acts in the order of their start days.
        /// </summary>
        public IReadOnlyList<ActDefinition> Acts => acts;

        public MapBalancing Map => map;
        public TribeBalancing Tribe => tribe;
        public CaravansBalancing Caravans => caravans;
        /// <summary>
        /// The buildings, what the build menu offers and the centre's starting resources.
        /// </summary>
        public BuildingDefinitions Buildings => buildings;

        public MonumentDefinition Monument => monument;

        public WeatherBalancing Weather => weather;
    }
}
