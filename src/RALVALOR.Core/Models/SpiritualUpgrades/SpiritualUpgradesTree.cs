using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using UnityEngine;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// A tree of spiritual upgrades as the data describes it: its steps of two options, then the final upgrade, and what
    /// its upgrades do.
    /// </summary>
    [Serializable]
    public class SpiritualUpgradesTree
    {
        [SerializeField] private SpiritualUpgradeTreeType treeType;
        [SerializeField] private bool enabled = true;
        [SerializeField] private List<SpiritualUpgradesTreeStep> steps = new();
        [SerializeField] private SpiritualUpgradeType finalOption;
        [SerializeField] private int finalSpiritualPointsGoal;
        [SerializeField] private int finalRelicsGoal;
        [SerializeField] private List<SpiritualUpgradeEffectDefinition> effects = new();

        public SpiritualUpgradeTreeType TreeType => treeType;

        public bool Enabled => enabled;

        public IReadOnlyList<SpiritualUpgradesTreeStep> Steps => steps;

        public SpiritualUpgradeType FinalOption => finalOption;

        public int FinalSpiritualPointsGoal => finalSpiritualPointsGoal;

        public int FinalRelicsGoal => finalRelicsGoal;

        /// <summary>
        /// What the upgrade does in the model, if anything.
        /// </summary>
        public SpiritualUpgradeEffectDefinition GetEffect(SpiritualUpgradeType upgrade)
        {
            return effects.FirstOrDefault(effect => effect.Upgrade == upgrade);
        }
    }
}
