using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Cohesion
{
    public class CohesionModifiers
    {
        public IModifications CohesionMultiplierModifications { get; init; }

        public IModifications CohesionOffsetModifications { get; init; }

        public IModifications CohesionThresholdMultiplierModifications { get; init; }

        public IModifications CohesionThresholdOffsetModifications { get; init; }
    }
}
