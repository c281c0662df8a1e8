using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Modifications.Modifiers;
using UnityEngine;

namespace RALVALOR.Core.Models.SpiritualUpgrades.Definitions
{
    /// <summary>
    /// What a chosen spiritual upgrade does: it changes the work of a building type (its production, production time
    /// or research points, by the fraction of its value), or it has the rituals use every medicine at once.
    /// </summary>
    [Serializable]
    public class SpiritualUpgradeEffectDefinition
    {
        [SerializeField] private SpiritualUpgradeType upgrade;
        [SerializeField] private BuildingType buildingType;
        [SerializeField] private ModifierCategoryId category;
        [SerializeField] private float value;
        [SerializeField] private bool ritualsUseAllMedicines;

        public SpiritualUpgradeType Upgrade => upgrade;

        public BuildingType BuildingType => buildingType;

        public ModifierCategoryId Category => category;

        public float Value => value;

        public bool RitualsUseAllMedicines => ritualsUseAllMedicines;
    }
}
