using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// The modifications of the tribe's attributes.
    /// </summary>
    public class TribeModifiers
    {
        public IModifications FearModifications { get; init; }

        public IModifications DiscontentModifications { get; init; }

        public IModifications GrowthModifications { get; init; }

        public IModifications GrowthOffsetPerFireRadiusAboveOneModifications { get; init; }

        public IModifications UnlimitedCapacityModifications { get; init; }

        public IModifications InfluenceGainModifications { get; init; }

        public IModifications PanicThresholdModifications { get; init; }

        public IModifications RiotThresholdModifications { get; init; }

        public IModifications RiotPositiveChangeModifications { get; init; }

        public IModifications RiotNegativeChangeModifications { get; init; }

        public IModifications StabilityValueModifications { get; init; }

        public IModifications StabilityCannotBecomeNegativeModifications { get; init; }

        public IModifications StabilityChangeCostsModifications { get; init; }

        public IModifications StabilityChangeCostsAgentLossModifications { get; init; }

        public IModifications ToleranceValueModifications { get; init; }

        public IModifications ToleranceCannotBecomeNegativeModifications { get; init; }

        public IModifications ToleranceChangeCostsModifications { get; init; }
    }
}
