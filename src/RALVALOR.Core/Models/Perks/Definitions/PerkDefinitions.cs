/*
 * Collects the configured perk definitions, the ordinary ones first and then the hidden ones, into
 * one sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.Perks.Definitions
{
    [Serializable]
    public class PerkDefinitions
    {
        [SerializeField] private List<PerkDefinition> perks = new();
        [SerializeField] private List<HiddenPerkDefinition> hiddenPerks = new();

        /// <summary>
        /// Concat is lazy, so each enumeration reads the lists as they are at that moment.
        /// </summary>
        public IEnumerable<IPerkDefinition> All => perks.Concat(hiddenPerks);
    }
}
