using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Balancings.Buildings.HuntersHall
{
    /// <summary>
    /// The property has no setter, so modifications change this one collection.
    /// </summary>
    [Serializable]
    public class HuntersHallModifiers
    {
        /// <summary>
        /// How much the tribe's fear falls for each food the hunters' hall produces.
        /// </summary>
        public IModifications FearReductionPerFoodProducedModifications { get; } = new ModificationCollection();
    }
}
