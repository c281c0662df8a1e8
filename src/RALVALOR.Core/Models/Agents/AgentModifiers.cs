using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The modifications of the tribe's members.
    /// </summary>
    public class AgentModifiers
    {
        public AgentVariationModifiers Variation { get; init; }

        public IModifications FearModifications { get; init; }

        public IModifications FearGainModifications { get; init; }

        public IModifications DiscontentModifications { get; init; }

        public IModifications NeedIncreaseModifications { get; init; }

        public IModifications NeedSatisfactionModifications { get; init; }

        public IModifications IsFullySatisfiedModification { get; init; }

        public IModifications BasicTraitModifications { get; init; }
    }
}
