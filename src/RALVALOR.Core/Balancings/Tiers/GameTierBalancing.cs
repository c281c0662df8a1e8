using System;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Tiers;
using UnityEngine;

namespace RALVALOR.Core.Balancings.Tiers
{
    /// <summary>
    /// A tier of the building upgrades as the designers balance it.
    /// </summary>
    [Serializable]
    public class GameTierBalancing : ITierDefinition
    {
        [SerializeField] private TierId id;

        public TierId Id => id;
    }
}
