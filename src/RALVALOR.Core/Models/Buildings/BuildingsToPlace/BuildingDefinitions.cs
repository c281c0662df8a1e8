/*
 * Serializable balancing data for buildings: the definition of each type, plus shared settings for
 * refunds, rituals, the shepherds' gateway, fire light, crops and starting resources. Get is the
 * lookup for a type's definition, and it never returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    [Serializable]
    public class BuildingDefinitions
    {
        [SerializeField] private List<BuildingDefinition> buildings = new();
        /// <summary>
        /// This is only the base value; the build-menu entries add the all-buildings refund
        /// modifications to it each time it is read.
        /// </summary>
        [SerializeField] private float refundFraction;
        [SerializeField] private RitualDefinition ritual = new();
        [SerializeField] private EclipseRitualDefinition eclipseRitual = new();
        [SerializeField] private ShepherdsGatewayDefinition shepherdsGateway = new();
        [SerializeField] private FireLightDefinition fireLight = new();
        [SerializeField] private GrowingResourceBalancing crops = new(1, 1);
        [SerializeField] private Resources startingResources = new();

        public IReadOnlyList<BuildingDefinition> Buildings => buildings;

        /// <summary>
        /// The fraction of its costs a torn-down building gives back, before modifications.
        /// </summary>
        public float RefundFraction => refundFraction;

        public RitualDefinition Ritual => ritual;

        public EclipseRitualDefinition EclipseRitual => eclipseRitual;

        public ShepherdsGatewayDefinition ShepherdsGateway => shepherdsGateway;

        public FireLightDefinition FireLight => fireLight;

        /// <summary>
        /// The crops of a crop field.
        /// </summary>
        public GrowingResourceBalancing Crops => crops;

        /// <summary>
        /// What the centre's account holds at the start of a run.
        /// </summary>
        public Resources StartingResources => startingResources;

        public BuildingDefinition Get(BuildingType type)
        {
            // If a type is defined twice, the first definition in the list wins. A type without a
            // definition gets a new hidden, cost-free definition on each call, so these fallbacks
            // are not shared.
            return buildings.FirstOrDefault(building => building.Type == type) ?? new BuildingDefinition(type);
        }
    }
}
