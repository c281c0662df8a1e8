using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.Persistence;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// The spiritual upgrade trees of the tribe, one per tree type of the data.
    /// </summary>
    public class SpiritualUpgradesService : ISpiritualUpgradesService, IPersistentService
    {
        private readonly IReadOnlyDictionary<SpiritualUpgradeTreeType, SpiritualUpgradeTree> _trees;

        /// <param name="resourceAccountService">The centre's account holds the tribe's relics.</param>
        public SpiritualUpgradesService(IDictionary<SpiritualUpgradeTreeType, SpiritualUpgradesTree> trees,
            IResourceAccountService resourceAccountService)
        {
            _trees = trees.ToDictionary(pair => pair.Key,
                pair => new SpiritualUpgradeTree(pair.Value, () => resourceAccountService.Center.Amount(ResourceType.Relic)));
        }

        public ISpiritualUpgradeTree GetTree(SpiritualUpgradeTreeType treeType)
        {
            return _trees[treeType];
        }

        public void IncrementProgress(SpiritualUpgradeTreeType treeType, int amount)
        {
            _trees[treeType].IncrementProgress(amount);
        }

        public void WriteTo(GameData gameData)
        {
            gameData.journeys.spiritualUpgradeTrees = _trees.Values.Select(tree => new JourneysData.SpiritualUpgradeTreeData
            {
                treeType = tree.TreeType,
                spiritualPoints = tree.SpiritualPointsCurrent,
                chosenUpgrades = tree.ChosenUpgrades.Select(upgrade => upgrade.Definition.Type).ToList()
            }).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            foreach (var tree in gameData.journeys.spiritualUpgradeTrees)
            {
                _trees[tree.treeType].Restore(tree.spiritualPoints, tree.chosenUpgrades);
            }
        }
    }
}
