using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions
{
    [Serializable]
    public class DisasterDefinitions
    {
        [SerializeField] private List<DisasterDefinition> disasters = new();
        [SerializeField] private float locustHiveHealth = 100f;

        /// <summary>
        /// The disasters of the run, by start; they do not overlap.
        /// </summary>
        public IReadOnlyList<DisasterDefinition> Disasters => disasters;

        /// <summary>
        /// The health a locust hive spawns with.
        /// </summary>
        public float LocustHiveHealth => locustHiveHealth;
    }
}
