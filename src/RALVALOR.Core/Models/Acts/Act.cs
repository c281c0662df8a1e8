/*
 * Wraps one act's definition and passes its id and unlocked buildings straight through.
 */
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;

namespace RALVALOR.Core.Models.Acts
{
    public class Act
    {
        public Act(ActDefinition definition)
        {
            Definition = definition;
        }

        public ActDefinition Definition { get; }

        public ActId Id => Definition.Id;

        public IReadOnlyList<BuildingType> UnlockedBuildings => Definition.UnlockedBuildings;
    }
}
