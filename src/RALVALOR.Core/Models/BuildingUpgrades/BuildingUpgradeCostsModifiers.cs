using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    /// <summary>
    /// What changes the costs of all building upgrades (each a fraction of them): in general, per category and per
    /// tier already unlocked, and of the copper and research points they cost.
    /// </summary>
    public class BuildingUpgradeCostsModifiers
    {
        public IModifications CostsModifications { get; } = new ModificationCollection();

        public IModifications UpgradeCostsPerUnlockedCategoryModifications { get; } = new ModificationCollection();

        public IModifications UpgradeCostsPerUnlockedTierModifications { get; } = new ModificationCollection();

        public IModifications CopperCostModifications { get; } = new ModificationCollection();

        public IModifications ResearchPointsCostModifications { get; } = new ModificationCollection();
    }
}
