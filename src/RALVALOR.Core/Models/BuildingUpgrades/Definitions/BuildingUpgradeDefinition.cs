/*
 * Serialized data for one upgrade node, read by the game through IBuildingUpgradeDefinition. By
 * default a node unlocks once, needs no other node and costs nothing. Its effect text is scaled by
 * how often it has been unlocked.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Modifications.Modifiers;
using UnityEngine;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    [Serializable]
    public class BuildingUpgradeDefinition : IBuildingUpgradeDefinition
    {
        [SerializeField] private BuildingUpgradeType type;
        [SerializeField] private BuildingUpgradeCategory category;
        [SerializeField] private TierId tier;
        [SerializeField] private int timesUnlockable = 1;
        /// <summary>
        /// An empty list means no other upgrade must be unlocked first.
        /// </summary>
        [SerializeField] private List<BuildingUpgradeType> requires = new();
        [SerializeField] private Resources costs = new();
        [SerializeField] private BuildingType effectBuildingType;
        [SerializeField] private ModifierCategoryId effectCategory;
        [SerializeField] private float effectValue;

        public BuildingUpgradeType Type => type;

        public BuildingUpgradeCategory Category => category;

        public TierId Tier => tier;

        public int TimesUnlockable => timesUnlockable;

        public IEnumerable<BuildingUpgradeType> Requires => requires;

        public Resources Costs => costs;

        public BuildingType EffectBuildingType => effectBuildingType;

        public ModifierCategoryId EffectCategory => effectCategory;

        public float EffectValue => effectValue;

        public string LocalizeEffect(int timesUnlocked)
        {
            // The shown value grows linearly: effectValue 0.1 with 3 unlocks formats as 0.3
            // (subject to float rounding).
            return type.ToEffectLocaKey().Format(new { value = effectValue * timesUnlocked });
        }
    }
}
