using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// A building type as the build menu offers it.
    /// </summary>
    public interface IBuildingToPlace
    {
        BuildingType Type { get; }

        /// <summary>
        /// The costs with their modifications applied.
        /// </summary>
        Resources Costs { get; }

        IModifications CostsModifications { get; }

        /// <summary>
        /// What a torn-down building of the type gives back.
        /// </summary>
        Resources Refund { get; }

        /// <summary>
        /// While any of these is present, the type cannot be built.
        /// </summary>
        IBoolModifications DisablingModifications { get; }

        bool IsVisible { get; }

        bool ComingSoon { get; }

        bool HasLimit { get; }

        int Limit { get; }

        bool MustBeInOutpost { get; }

        bool MustBePlacedInCenter { get; }

        bool OutpostMustHaveBeenUnlockedFulfilled { get; }

        IEnumerable<BuildingType> Requires { get; }

        ActId? RequiresAct { get; }

        /// <summary>
        /// Whether the type can be chosen for placement now.
        /// </summary>
        bool CanBePlaced { get; }

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<IBuildingToPlace> OnChangedAsObservable();
    }
}
