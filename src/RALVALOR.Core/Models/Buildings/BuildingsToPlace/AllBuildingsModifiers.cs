using System;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// The modifiers every building has: the work modifiers, and the fraction of its costs a torn-down building
    /// gives back.
    /// </summary>
    [Serializable]
    public class AllBuildingsModifiers : BuildingTaskModifiers
    {
        public IModifications RefundFractionModifications { get; } = new ModificationCollection();
    }
}
