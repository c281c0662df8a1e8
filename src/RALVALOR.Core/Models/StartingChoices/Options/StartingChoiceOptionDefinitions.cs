using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.StartingChoices.Options
{
    /// <summary>
    /// The options offered at the start of a new run.
    /// </summary>
    [Serializable]
    public class StartingChoiceOptionDefinitions : IStartingChoiceOptionDefinitions
    {
        [SerializeField] private List<StartingChoiceOptionDefinition> definitions = new();

        public IReadOnlyList<IStartingChoiceOptionDefinition> Definitions => definitions.Cast<IStartingChoiceOptionDefinition>().ToList();
    }
}
