using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Perks.Definitions;
using UnityEngine;

namespace RALVALOR.Core.Models.Journeys.Perks
{
    /// <summary>
    /// The journey items, as the perks they give.
    /// </summary>
    [Serializable]
    public class JourneyItemDefinitions
    {
        [SerializeField] private List<JourneyItemPerkDefinition> definitions = new();

        public IList<IJourneyItemPerkDefinition> Definitions => definitions.Cast<IJourneyItemPerkDefinition>().ToList();
    }
}
