using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Balancings.Agents
{
    /// <summary>
    /// Whether the agents get an augmentation or a body replacement (switched on by modifications).
    /// </summary>
    [Serializable]
    public class AgentVariationModifiers
    {
        public IBoolModifications GetAugmentation(AgentAugmentation augmentation)
        {
            throw new NotImplementedException($"waits for: the serializable bool modifications (issue 12) of {augmentation} (issue 11)");
        }

        public IBoolModifications GetBodyReplacement(AgentBodyReplacement bodyReplacement)
        {
            throw new NotImplementedException($"waits for: the serializable bool modifications (issue 12) of {bodyReplacement} (issue 11)");
        }
    }
}
