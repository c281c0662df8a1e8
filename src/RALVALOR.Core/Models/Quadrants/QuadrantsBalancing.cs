/*
 * Holds serialized tuning values for outposts: the exploration share required, the influence and
 * resources the setup costs, and which resource each tile kind holds.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// What setting up an outpost in a quadrant takes, and the resources a quadrant's tiles hold.
    /// </summary>
    [Serializable]
    public class QuadrantsBalancing
    {
        /// <summary>
        /// A share from 0 to 1, compared with a quadrant's ExplorationRate using &gt;=; the
        /// defaults apply unless the serialized data overrides them.
        /// </summary>
        [SerializeField] private float explorationRateToSetupOutpost = 0.5f;
        [SerializeField] private int influenceToSendOutpostCaravan = 10;
        [SerializeField] private Resources resourcesForOutpostCaravan = new();
        /// <summary>
        /// ResourceClusterService uses only the first entry for each tile kind; tile kinds with no
        /// entry form no clusters.
        /// </summary>
        [SerializeField] private List<TileTypeResource> discoverableResources = new();

        public float ExplorationRateToSetupOutpost => explorationRateToSetupOutpost;

        public int InfluenceToSendOutpostCaravan => influenceToSendOutpostCaravan;

        public Resources ResourcesForOutpostCaravan => resourcesForOutpostCaravan;

        public IReadOnlyList<TileTypeResource> DiscoverableResources => discoverableResources;
    }
}
