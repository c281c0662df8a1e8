/*
 * Four modification collections that CohesionService sums: a multiplier and an offset for the
 * cohesion, and a multiplier and an offset for its threshold; each instance is created once here.
 */
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Cohesion
{
    public class CohesionModifiers
    {
        public IModifications CohesionMultiplierModifications { get; } = new ModificationCollection();

        public IModifications CohesionOffsetModifications { get; } = new ModificationCollection();

        public IModifications CohesionThresholdMultiplierModifications { get; } = new ModificationCollection();

        public IModifications CohesionThresholdOffsetModifications { get; } = new ModificationCollection();
    }
}
