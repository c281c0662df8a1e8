using System;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using UnityEngine;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// A choice of two upgrades, offered once the tree has the spiritual points and relics it asks for.
    /// </summary>
    [Serializable]
    public class SpiritualUpgradesTreeStep
    {
        [SerializeField] private SpiritualUpgradeType firstOption;
        [SerializeField] private SpiritualUpgradeType secondOption;
        [SerializeField] private int spiritualPointsGoal;
        [SerializeField] private int relicsGoal;

        public SpiritualUpgradeType FirstOption => firstOption;

        public SpiritualUpgradeType SecondOption => secondOption;

        public int SpiritualPointsGoal => spiritualPointsGoal;

        public int RelicsGoal => relicsGoal;
    }
}
