using System;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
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
        [SerializeField] private Resources costsToUnlock = new();

        public TierId Id => id;

        public Resources CostsToUnlock => costsToUnlock;
    }
}
