/*
 * Holds one shared set of modification lists that the tribe's value services read. Each list is
 * created once and never replaced, so every service that keeps a reference sees later additions.
 * The scale values also subscribe to the change streams of their lists.
 */
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// The modifications of the tribe's attributes; a switch (unlimited capacity, cannot become negative, steps cost
    /// members) is on while any of its modifications is present.
    /// </summary>
    public class TribeModifiers
    {
        public IModifications FearModifications { get; } = new ModificationCollection();

        public IModifications DiscontentModifications { get; } = new ModificationCollection();

        public IModifications GrowthModifications { get; } = new ModificationCollection();

        public IModifications GrowthOffsetPerFireRadiusAboveOneModifications { get; } = new ModificationCollection();

        public IModifications UnlimitedCapacityModifications { get; } = new BoolModifications();

        public IModifications InfluenceGainModifications { get; } = new ModificationCollection();

        /// <summary>
        /// Added to the panic threshold, so a sum of 20 means panic needs 20 more fear before it
        /// charges.
        /// </summary>
        public IModifications PanicThresholdModifications { get; } = new ModificationCollection();

        public IModifications RiotThresholdModifications { get; } = new ModificationCollection();

        public IModifications RiotPositiveChangeModifications { get; } = new ModificationCollection();

        public IModifications RiotNegativeChangeModifications { get; } = new ModificationCollection();

        /// <summary>
        /// Summed and truncated to an int before being added to the player's steps, so a sum of 1.9
        /// counts as 1.
        /// </summary>
        public IModifications StabilityValueModifications { get; } = new ModificationCollection();

        public IModifications StabilityCannotBecomeNegativeModifications { get; } = new BoolModifications();

        /// <summary>
        /// Read as a fraction: a sum of 0.5 makes a step cost 10 × 1.5 = 15 influence with the
        /// default balancing.
        /// </summary>
        public IModifications StabilityChangeCostsModifications { get; } = new ModificationCollection();

        public IModifications StabilityChangeCostsAgentLossModifications { get; } = new BoolModifications();

        public IModifications ToleranceValueModifications { get; } = new ModificationCollection();

        public IModifications ToleranceCannotBecomeNegativeModifications { get; } = new BoolModifications();

        public IModifications ToleranceChangeCostsModifications { get; } = new ModificationCollection();
    }
}
