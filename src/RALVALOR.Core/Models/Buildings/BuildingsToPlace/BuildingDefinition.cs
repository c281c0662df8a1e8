using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// What the build menu offers of a building type and what a building of the type holds.
    /// </summary>
    [Serializable]
    public class BuildingDefinition
    {
        [SerializeField] private BuildingType type;
        [SerializeField] private Resources costs = new();
        [SerializeField] private bool visible = true;
        [SerializeField] private bool comingSoon;
        [SerializeField] private int limit;
        [SerializeField] private bool mustBeInOutpost;
        [SerializeField] private bool mustBePlacedInCenter;
        [SerializeField] private bool outpostMustHaveBeenUnlocked;
        [SerializeField] private List<BuildingType> requires = new();
        [SerializeField] private int workers;
        [SerializeField] private int beds;
        [SerializeField] private float productionTimeInTicks;
        [SerializeField] private float productionOutcome;
        [SerializeField] private Resources productionInput = new();
        [SerializeField] private int areaRadius;
        [SerializeField] private int stock;

        public BuildingDefinition()
        {
        }

        /// <summary>
        /// A type the data does not define: not offered, free and without workers.
        /// </summary>
        public BuildingDefinition(BuildingType type)
        {
            this.type = type;
            visible = false;
        }

        public BuildingType Type => type;

        public Resources Costs => costs;

        /// <summary>
        /// Whether the build menu offers the type.
        /// </summary>
        public bool Visible => visible;

        public bool ComingSoon => comingSoon;

        /// <summary>
        /// How many buildings of the type a camp (a quadrant) may hold; 0 for no limit.
        /// </summary>
        public int Limit => limit;

        public bool MustBeInOutpost => mustBeInOutpost;

        public bool MustBePlacedInCenter => mustBePlacedInCenter;

        public bool OutpostMustHaveBeenUnlocked => outpostMustHaveBeenUnlocked;

        /// <summary>
        /// The building types that must stand before this one can be built.
        /// </summary>
        public IReadOnlyList<BuildingType> Requires => requires;

        public int Workers => workers;

        public int Beds => beds;

        /// <summary>
        /// The ticks one worker needs for a round of production.
        /// </summary>
        public float ProductionTimeInTicks => productionTimeInTicks;

        /// <summary>
        /// What a round of production yields.
        /// </summary>
        public float ProductionOutcome => productionOutcome;

        /// <summary>
        /// What a round of production uses up from the quadrant's account.
        /// </summary>
        public Resources ProductionInput => productionInput;

        /// <summary>
        /// How many steps from the building its area reaches, where its workers take what they work on (0: no area).
        /// </summary>
        public int AreaRadius => areaRadius;

        /// <summary>
        /// How much a building that works through a limited stock holds at first.
        /// </summary>
        public int Stock => stock;
    }
}
