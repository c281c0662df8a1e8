using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// The buildings that stand in the world.
    /// </summary>
    public interface IBuildingService
    {
        IReadOnlyList<IBuilding> Buildings { get; }

        IEnumerable<T> GetBuildingsOfType<T>();

        bool IsOccupied(Position position);

        /// <summary>
        /// Puts the building into the world and selects it if asked; a building on an occupied tile is refused with an
        /// <see cref="ArgumentException"/>.
        /// </summary>
        void PlaceBuilding(IBuilding building, bool select);

        IObservable<IBuilding> OnBuildingPlacedAsObservable();

        IObservable<IBuilding> OnBuildingFocusedAsObservable();

        /// <summary>
        /// The buildings now, then after each placement and destruction.
        /// </summary>
        IObservable<IReadOnlyList<IBuilding>> OnBuildingsChangedAsObservable();
    }
}
