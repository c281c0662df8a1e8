using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions
{
    [Serializable]
    public class DisasterDefinitions
    {
        [SerializeField] private List<DisasterDefinition> disasters = new();

        /// <summary>
        /// The disasters of the run, by start; they do not overlap.
        /// </summary>
        public IReadOnlyList<DisasterDefinition> Disasters => disasters;
    }
}
