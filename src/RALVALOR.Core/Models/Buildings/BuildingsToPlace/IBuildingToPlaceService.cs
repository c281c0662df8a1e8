/*
 * The build menu's view of the buildings to place: the visible entries, and a lookup of any type's
 * entry.
 */
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    public interface IBuildingToPlaceService
    {
        IList<IBuildingToPlace> Buildings { get; }

        IBuildingToPlace FindByType(BuildingType buildingType);
    }
}
