/*
 * Holds the configured philosophy definitions and hands them out typed as interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.Philosophies.Definitions
{
    [Serializable]
    public class Philosophies
    {
        [SerializeField] private List<PhilosophyDefinition> definitions = new();

        /// <summary>
        /// Builds a new list on each access, so changes to the returned list don't reach the stored
        /// definitions.
        /// </summary>
        public IList<IPhilosophyDefinition> Definitions => definitions.Cast<IPhilosophyDefinition>().ToList();
    }
}
