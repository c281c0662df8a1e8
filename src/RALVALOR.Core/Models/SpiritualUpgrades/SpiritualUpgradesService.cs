using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// The spiritual upgrade trees of the tribe, one per tree type.
    /// </summary>
    public class SpiritualUpgradesService
    {
        private readonly IReadOnlyDictionary<SpiritualUpgradeTreeType, ISpiritualUpgradeTree> _trees;

        public SpiritualUpgradesService(IEnumerable<ISpiritualUpgradeTree> trees)
        {
            _trees = trees.ToDictionary(tree => tree.TreeType);
        }

        public ISpiritualUpgradeTree GetTree(SpiritualUpgradeTreeType treeType)
        {
            return _trees[treeType];
        }
    }
}
