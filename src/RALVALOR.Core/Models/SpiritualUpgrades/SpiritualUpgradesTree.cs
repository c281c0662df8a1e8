using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using UnityEngine;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// A tree of spiritual upgrades as the data describes it: its steps of two options, then the final upgrade.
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

        public SpiritualUpgradeTreeType TreeType => treeType;

        public bool Enabled => enabled;

        public IReadOnlyList<SpiritualUpgradesTreeStep> Steps => steps;

        public SpiritualUpgradeType FinalOption => finalOption;

        public int FinalSpiritualPointsGoal => finalSpiritualPointsGoal;

        public int FinalRelicsGoal => finalRelicsGoal;
    }
}
