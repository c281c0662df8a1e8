/*
 * Holds the three upgrade trees for the upgrades screen and hands out per-tree view models for
 * each tree and its background, plus an all-caps localized title taken from the Upgrades UI
 * element's name key.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
    public class SpiritualUpgradesViewModel
    {
        private readonly ISpiritualUpgradeTree _redTree;
        private readonly ISpiritualUpgradeTree _yellowTree;
        private readonly ISpiritualUpgradeTree _greenTree;
        
        public SpiritualUpgradesViewModel(ISpiritualUpgradeTree redTree, ISpiritualUpgradeTree yellowTree, ISpiritualUpgradeTree greenTree)
        {
            _redTree = redTree;
            _yellowTree = yellowTree;
            _greenTree = greenTree;
        }

        /// <summary>
        /// The title is localized on each read, so it reflects the active language at that moment.
        /// </summary>
        public string Title => UIElementId.Upgrades.ToNameLocaKey().Localize().ToAllcaps();
        
        /// <summary>
        /// These properties build a fresh view model on every read and cache nothing, so reading
        /// one twice yields two separate instances over the same tree.
        /// </summary>
        public SpiritualUpgradesTreeViewModel RedUpgradesTreeViewModel => new SpiritualUpgradesTreeViewModel(_redTree);
        
        public SpiritualUpgradesTreeBackgroundViewModel RedUpgradesTreeBackgroundViewModel => new SpiritualUpgradesTreeBackgroundViewModel(_redTree);
        
        public SpiritualUpgradesTreeViewModel YellowUpgradesTreeViewModel => new SpiritualUpgradesTreeViewModel(_yellowTree);
        
        public SpiritualUpgradesTreeBackgroundViewModel YellowUpgradesTreeBackgroundViewModel => new SpiritualUpgradesTreeBackgroundViewModel(_yellowTree);
        
        public SpiritualUpgradesTreeViewModel GreenUpgradesTreeViewModel => new SpiritualUpgradesTreeViewModel(_greenTree);
        
        public SpiritualUpgradesTreeBackgroundViewModel GreenUpgradesTreeBackgroundViewModel => new SpiritualUpgradesTreeBackgroundViewModel(_greenTree);
    }
}
