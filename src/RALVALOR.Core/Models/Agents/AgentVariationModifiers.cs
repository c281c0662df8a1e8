using System.Collections.Generic;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// Whether the tribe's members carry each augmentation and body replacement.
    /// </summary>
    public class AgentVariationModifiers
    {
        private readonly IReadOnlyDictionary<AgentAugmentation, IBoolModifications> _augmentations;
        private readonly IReadOnlyDictionary<AgentBodyReplacement, IBoolModifications> _bodyReplacements;

        public AgentVariationModifiers(IReadOnlyDictionary<AgentAugmentation, IBoolModifications> augmentations,
            IReadOnlyDictionary<AgentBodyReplacement, IBoolModifications> bodyReplacements)
        {
            _augmentations = augmentations;
            _bodyReplacements = bodyReplacements;
        }

        public IBoolModifications GetAugmentation(AgentAugmentation augmentation)
        {
            return _augmentations[augmentation];
        }

        public IBoolModifications GetBodyReplacement(AgentBodyReplacement bodyReplacement)
        {
            return _bodyReplacements[bodyReplacement];
        }
    }
}
