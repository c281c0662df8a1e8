using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// A fire whose radius the player sets: it burns wood, and lights the tiles around it.
    /// </summary>
    public interface ILightEmitting
    {
        /// <summary>
        /// The radius the player set.
        /// </summary>
        int Radius { get; set; }

        bool CanIncrementRadius { get; }

        bool CanDecrementRadius { get; }

        /// <summary>
        /// The radius it lights now: 0 while it does not burn.
        /// </summary>
        int EffectiveRadius { get; }

        int OuterRadius { get; }

        /// <summary>
        /// Whether it burns.
        /// </summary>
        bool Active { get; }

        bool EnoughWoodToActivate { get; }

        bool IsForcedInactive { get; }

        IBoolModifications IsForcedInactiveModifications { get; }

        float BurningCostInWood { get; }

        int BurnIntervalInTicks { get; }

        IModifications BurningCostsInWoodModifications { get; }

        IModifications BurningCostsInWoodRadiusOneModifications { get; }

        IModifications InnerRadiusModifications { get; }

        IModifications OuterRadiusModifications { get; }

        IObservable<ILightEmitting> OnRadiusChangedAsObservable();

        IObservable<int> OnEffectiveRadiusChangedAsObservable();

        /// <summary>
        /// The fire at once on subscription, then at each change of what it burns or lights.
        /// </summary>
        IObservable<ILightEmitting> OnChangedAsObservable();
    }
}
