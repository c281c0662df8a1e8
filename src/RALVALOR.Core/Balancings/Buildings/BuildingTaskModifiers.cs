using System;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Modifications.Modifiers;

namespace RALVALOR.Core.Balancings.Buildings
{
    /// <summary>
    /// What changes the work of a building: how much one round of production yields (as a fraction added to it),
    /// how long it takes (likewise) and how many research points it yields.
    /// </summary>
    [Serializable]
    public class BuildingTaskModifiers
    {
        public IModifications ProductionOutcomeModifications { get; } = new ModificationCollection();

        public IModifications ProductionTimeModifications { get; } = new ModificationCollection();

        public IModifications ResearchPointsOutcomeModifications { get; } = new ModificationCollection();

        /// <summary>
        /// The modifications of the category; none for a category that is not of the work.
        /// </summary>
        public IModifications Get(ModifierCategoryId category)
        {
            return category switch
            {
                ModifierCategoryId.Production => ProductionOutcomeModifications,
                ModifierCategoryId.ProductionTime => ProductionTimeModifications,
                ModifierCategoryId.Research => ResearchPointsOutcomeModifications,
                _ => null
            };
        }
    }
}
