using System;
using RALVALOR.Core.Balancings.Agents;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Balancings.Tiles;
using UnityEngine;

namespace RALVALOR.Core.Balancings
{
    /// <summary>
    /// The modifications that act on the agents, the buildings and the tiles, as the designers set them up.
    /// </summary>
    [Serializable]
    public class Modifiers
    {
        [SerializeField] private AgentModifiers agent = new();
        [SerializeField] private BuildingsModifiers buildings = new();
        [SerializeField] private TilesModifiers tiles = new();

        public AgentModifiers Agent => agent;

        public BuildingsModifiers Buildings => buildings;

        public TilesModifiers Tiles => tiles;
    }
}
