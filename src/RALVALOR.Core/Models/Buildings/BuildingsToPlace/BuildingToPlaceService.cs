using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// The build menu: one entry per defined building type, kept up to date with the buildings that stand.
    /// </summary>
    public class BuildingToPlaceService : IBuildingToPlaceService
    {
        private readonly List<BuildingToPlace> _buildings;

        public BuildingToPlaceService(BuildingDefinitions definitions, BuildingsModifiers modifiers,
            IBuildingService buildingService)
        {
            _buildings = definitions.Buildings
                .Select(definition => new BuildingToPlace(definition,
                    () => definitions.RefundFraction + modifiers.AllBuildings.RefundFractionModifications.Sum()))
                .ToList();

            buildingService.OnBuildingsChangedAsObservable().Subscribe(buildings =>
            {
                var placedTypes = new HashSet<BuildingType>(buildings.Select(building => building.Type));
                _buildings.ForEach(building => building.UpdatePlacedTypes(placedTypes));
            });
        }

        public IList<IBuildingToPlace> Buildings => _buildings.ToList<IBuildingToPlace>();

        public IBuildingToPlace FindByType(BuildingType buildingType)
        {
            return _buildings.First(building => building.Type == buildingType);
        }
    }
}
