/*
 * Marks which tiles are highlighted as a building area, recomputing the whole set whenever
 * something that affects it fires. The triggers are placement starting or stopping, the hovered
 * placement position, the selected building, the Fire coverage mode and any light change of a
 * light-emitting building. The area comes from the building being placed (around the hovered
 * position) or else from the selected building. While Fire coverage is on, each fire's light area
 * is added. Every tile's flag is then rewritten from that set.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Area
{
    /// <summary>
    /// Shows the tiles of a building's area: while a building is placed, its area around the hovered tile, else the
    /// area of the selected building; and, while the Fire coverage map mode is on, the tiles the burning fires light.
    /// </summary>
    public class BuildingAreaService
    {
        private readonly ITileService _tileService;
        private readonly IPlaceBuildingService _placeBuildingService;
        private readonly ISelectedBuildingService _selectedBuildingService;
        private readonly IMapModeService _mapModeService;
        private readonly IBuildingService _buildingService;
        /// <summary>
        /// Lock object that keeps two Show runs from interleaving their writes to the tiles' flags.
        /// </summary>
        private readonly object _showing = new();
        /// <summary>
        /// Last hovered placement position; it is only updated by the position stream, so before
        /// the first event the placement area is centred on the origin.
        /// </summary>
        private Position _hovered = Position.Origin;

        public BuildingAreaService(ITileService tileService, IPlaceBuildingService placeBuildingService,
            ISelectedBuildingService selectedBuildingService, IMapModeService mapModeService, IBuildingService buildingService)
        {
            _tileService = tileService;
            _placeBuildingService = placeBuildingService;
            _selectedBuildingService = selectedBuildingService;
            _mapModeService = mapModeService;
            _buildingService = buildingService;
            // The position stream stores _hovered inside Select, before Show runs for that event.
            // The last stream uses Switch: each time the building list changes, it drops the
            // subscriptions to the previous light emitters' light changes and subscribes to the
            // current ones, so lights of removed buildings stop triggering.
            Observable.Merge(
                    placeBuildingService.OnPlacementOngoingChangedAsObservable().AsUnitObservable(),
                    placeBuildingService.OnPositionChangedAsObservable().Select(position => _hovered = position).AsUnitObservable(),
                    selectedBuildingService.OnBuildingSelectedAsObservable().AsUnitObservable(),
                    mapModeService.OnToggledAsObservable(MapMode.FireCoverage).AsUnitObservable(),
                    buildingService.OnBuildingsChangedAsObservable().Select(buildings => buildings.OfType<IHasLightEmitting>()
                        .Select(fire => fire.Light.OnChangedAsObservable().AsUnitObservable()).Merge()).Switch())
                .Subscribe(_ => Show());
        }

        private void Show()
        {
            // A building to place only counts while placement is ongoing, and it takes precedence
            // over the selection.
            IBuilding placed = _placeBuildingService.PlacementOngoing ? _placeBuildingService.BuildingToPlace : null;
            IEnumerable<Position> area = placed != null ? Building.AreaAround(_hovered, placed.AreaRadius)
                : _selectedBuildingService.SelectedBuilding.IsPresent ? _selectedBuildingService.SelectedBuilding.Value.Area
                : Enumerable.Empty<Position>();
            // Each light emitter must also be an IBuilding, because of the cast below; its area
            // uses the light's effective radius rather than a building radius.
            if (_mapModeService.IsEnabled(MapMode.FireCoverage))
            {
                area = area.Concat(_buildingService.GetBuildingsOfType<IHasLightEmitting>().SelectMany(fire =>
                    Building.AreaAround(((IBuilding)fire).Center, fire.Light.EffectiveRadius)));
            }

            // A set, so overlapping areas (the placed building and several fires) collapse into
            // single positions and lookups stay cheap.
            var shown = new HashSet<Position>(area);
            lock (_showing)
            {
                // Every tile is written, so tiles outside the new set are switched off. Each
                // tile's BuildingArea must be a CanShowBuildingArea, or the cast throws.
                foreach (ITile tile in _tileService.Tiles)
                {
                    ((CanShowBuildingArea)tile.BuildingArea).Shown = shown.Contains(tile.Position);
                }
            }
        }
    }
}
