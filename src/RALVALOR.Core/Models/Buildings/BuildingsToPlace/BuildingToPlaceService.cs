/*
 * Builds all entries at construction, then only pushes state into them from three streams: the
 * list of buildings that stand, the current act and quadrant changes. Each push reaches every
 * entry, hidden ones too, so FindByType returns current entries for any type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Quadrants;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// One entry per building type (the defined ones first, in their order), each unlocked by the act that lists it,
    /// kept up to date with the buildings that stand, the current act and the outposts; the build menu offers the
    /// visible ones.
    /// </summary>
    public class BuildingToPlaceService : IBuildingToPlaceService
    {
        private readonly List<BuildingToPlace> _buildings;

        public BuildingToPlaceService(BuildingDefinitions definitions, BuildingsModifiers modifiers,
            IBuildingService buildingService, IActService actService, IQuadrantService quadrantService)
        {
            // Distinct keeps the first occurrence, so defined types come in their data order, the
            // remaining enum members follow in enum order, and a type defined twice still gets one
            // entry. The refund lambda is evaluated again on each Refund read.
            _buildings = definitions.Buildings.Select(definition => definition.Type)
                .Concat(Enum.GetValues(typeof(BuildingType)).Cast<BuildingType>())
                .Distinct()
                .Select(type => new BuildingToPlace(definitions.Get(type), actService.ActUnlocking(type),
                    () => definitions.RefundFraction + modifiers.AllBuildings.RefundFractionModifications.Sum()))
                .ToList();

            buildingService.OnBuildingsChangedAsObservable().Subscribe(buildings =>
            {
                // One new set per change, shared by all entries. The stream starts with the
                // current list, so entries are filled right away.
                var placedTypes = new HashSet<BuildingType>(buildings.Select(building => building.Type));
                _buildings.ForEach(building => building.UpdatePlacedTypes(placedTypes));
            });
            // A null current act is skipped, and each entry keeps its previous act state.
            actService.OnCurrentActAsObservable().Where(act => act != null)
                .Subscribe(act => _buildings.ForEach(building => building.UpdateCurrentAct(act.Id)));
            // Recomputed on each quadrant change, but DistinctUntilChanged passes a value only
            // when it differs from the last, so entries hear of it once for each switch.
            quadrantService.OnAnyQuadrantChangedAsObservable()
                .Select(_ => quadrantService.UnlockedQuadrants.Any(quadrant => quadrant.Id.IsOutpostQuadrant()))
                .DistinctUntilChanged()
                .Subscribe(unlocked => _buildings.ForEach(building => building.UpdateOutpostUnlocked(unlocked)));
        }

        /// <summary>
        /// A new list of only the visible entries on each read.
        /// </summary>
        public IList<IBuildingToPlace> Buildings => _buildings.Where(building => building.IsVisible).ToList<IBuildingToPlace>();

        public IBuildingToPlace FindByType(BuildingType buildingType)
        {
            // First throws when no entry has the type; there is an entry for every declared
            // BuildingType member.
            return _buildings.First(building => building.Type == buildingType);
        }
    }
}
