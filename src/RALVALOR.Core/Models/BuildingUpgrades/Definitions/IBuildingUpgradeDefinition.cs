using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Modifications.Modifiers;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    /// <summary>
    /// A building upgrade: its place in the tree, what it costs and what each unlock of it adds to a building type's
    /// work.
    /// </summary>
    public interface IBuildingUpgradeDefinition
    {
        BuildingUpgradeType Type { get; }

        BuildingUpgradeCategory Category { get; }

        TierId Tier { get; }

        int TimesUnlockable { get; }

        IEnumerable<BuildingUpgradeType> Requires { get; }

        Resources Costs { get; }

        BuildingType EffectBuildingType { get; }

        /// <summary>
        /// Production, ProductionTime or Research: the work modifications of the building type the upgrade changes.
        /// </summary>
        ModifierCategoryId EffectCategory { get; }

        /// <summary>
        /// The modification one unlock adds (a fraction).
        /// </summary>
        float EffectValue { get; }

        string LocalizeEffect(int timesUnlocked);
    }
}
