using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// The spiritual upgrade trees of the tribe, one per tree type of the data.
    /// </summary>
    public class SpiritualUpgradesService : ISpiritualUpgradesService
    {
        private readonly IReadOnlyDictionary<SpiritualUpgradeTreeType, SpiritualUpgradeTree> _trees;

        public SpiritualUpgradesService(IDictionary<SpiritualUpgradeTreeType, SpiritualUpgradesTree> trees)
        {
            _trees = trees.ToDictionary(pair => pair.Key, pair => new SpiritualUpgradeTree(pair.Value, Relics));
        }

        public ISpiritualUpgradeTree GetTree(SpiritualUpgradeTreeType treeType)
        {
            return _trees[treeType];
        }

        public void IncrementProgress(SpiritualUpgradeTreeType treeType, int amount)
        {
            _trees[treeType].IncrementProgress(amount);
        }

        /// <summary>
        /// The relics the tribe holds.
        /// </summary>
        private static float Relics()
        {
            throw new NotImplementedException("waits for: the centre account's amount of ResourceType.Relic (issue 12)");
        }
    }
}
