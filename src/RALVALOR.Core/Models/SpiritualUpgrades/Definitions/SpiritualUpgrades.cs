/*
 * Serialized list of upgrade trees, exposed as a dictionary keyed by tree type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.SpiritualUpgrades.Definitions
{
    [Serializable]
    public class SpiritualUpgrades
    {
        [SerializeField] private List<SpiritualUpgradesTree> trees = new();

        /// <summary>
        /// A new dictionary is built on each read; two trees of one type make it throw.
        /// </summary>
        public IDictionary<SpiritualUpgradeTreeType, SpiritualUpgradesTree> Trees => trees.ToDictionary(tree => tree.TreeType);
    }
}
