using System;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// The placement of a new building: the player chooses a type, moves it over the tiles and places it where it
    /// may stand and its quadrant can pay for it.
    /// </summary>
    public interface IPlaceBuildingService
    {
        bool PlacementOngoing { get; }

        /// <summary>
        /// The building shown under the pointer while the placement goes on.
        /// </summary>
        IBuilding BuildingToPlace { get; }

        bool CanBePlacedAtHoveredPosition { get; }

        bool HasEnoughResourcesToPlace { get; }

        bool CanBePlaced { get; }

        void Initiate(BuildingType type);

        /// <summary>
        /// Pays, places and selects the building and ends the placement.
        /// </summary>
        void Place();

        /// <summary>
        /// Pays and places the building and goes on placing the same type.
        /// </summary>
        void PlaceAndContinue();

        void Abort();

        /// <summary>
        /// Gives the refund of a building that is torn down to its quadrant.
        /// </summary>
        void Refund(IBuilding building);

        IObservable<bool> OnPlacementOngoingChangedAsObservable();

        IObservable<Position> OnPositionChangedAsObservable();

        /// <summary>
        /// The status of the hovered tile at each change of the placement.
        /// </summary>
        IObservable<BuildingCanBePlacedStatus> OnStatusChangedAsObservable();
    }
}
