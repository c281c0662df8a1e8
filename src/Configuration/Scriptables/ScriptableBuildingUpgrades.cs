/*
 * Editor-created asset that holds the building upgrade definitions together with a serialized list
 * of tier balancings.
 */
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Tiers;
using RALVALOR.Core.Models.Tiers;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "BuildingUpgrades", menuName = "RALVALOR/Building Upgrades")]
    public class ScriptableBuildingUpgrades : ScriptableObject
    {
        [SerializeField] private BuildingUpgrades buildingUpgrades;
        [SerializeField] private List<GameTierBalancing> tiers;

        public BuildingUpgrades BuildingUpgrades => buildingUpgrades;
        /// <summary>
        /// Builds a new list on every read by casting each tier to ITierDefinition, so changes to
        /// the returned list do not reach the serialized tiers.
        /// </summary>
        public IList<ITierDefinition> Tiers => tiers.Cast<ITierDefinition>().ToList();
    }
}
