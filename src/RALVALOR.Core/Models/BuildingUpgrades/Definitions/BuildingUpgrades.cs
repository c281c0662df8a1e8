using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    /// <summary>
    /// The nodes of the building upgrade tree.
    /// </summary>
    [Serializable]
    public class BuildingUpgrades
    {
        [SerializeField] private List<BuildingUpgradeDefinition> nodes = new();

        public IList<IBuildingUpgradeDefinition> Nodes => nodes.ToList<IBuildingUpgradeDefinition>();
    }
}
