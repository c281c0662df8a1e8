using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Balancings.Agents
{
    /// <summary>
    /// Whether the agents get an augmentation or a body replacement (switched on by modifications).
    /// </summary>
    [Serializable]
    public class AgentVariationModifiers
    {
        private readonly Dictionary<AgentAugmentation, IBoolModifications> _augmentations =
            Enums.GetValues<AgentAugmentation>().ToDictionary(value => value, _ => (IBoolModifications)new BoolModifications());

        private readonly Dictionary<AgentBodyReplacement, IBoolModifications> _bodyReplacements =
            Enums.GetValues<AgentBodyReplacement>().ToDictionary(value => value, _ => (IBoolModifications)new BoolModifications());

        public IBoolModifications GetAugmentation(AgentAugmentation augmentation) => _augmentations[augmentation];

        public IBoolModifications GetBodyReplacement(AgentBodyReplacement bodyReplacement) => _bodyReplacements[bodyReplacement];
    }
}
