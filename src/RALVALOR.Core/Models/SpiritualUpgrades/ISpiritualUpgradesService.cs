using RALVALOR.Core.Models.SpiritualUpgrades.Tree;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    public interface ISpiritualUpgradesService
    {
        ISpiritualUpgradeTree GetTree(SpiritualUpgradeTreeType treeType);

        /// <summary>
        /// Adds spiritual points to the tree.
        /// </summary>
        void IncrementProgress(SpiritualUpgradeTreeType treeType, int amount);
    }
}
