/*
 * Drives the placement of new buildings and keeps the tiles' placement indicators in step with it.
 * Initiate stores the chosen type and a preview building; each hover then repaints the tile left
 * and the tile entered, while Place and PlaceAndContinue check the hovered tile, charge its
 * quadrant's account and hand a new building to the building service. The placement rules read the
 * hovered tile's quadrant, the tiles and the buildings already standing. The same service also
 * writes the standing buildings into a saved game and rebuilds them from one, and places an
 * outpost fire when a quadrant goes from discovered to unlocked.
 */
using System;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// Places the buildings: those the player chooses (a crop farm with its fields), those of the run's start, the
    /// fire of an outpost when its caravan sets it up, and those of a saved run.
    /// </summary>
    public class PlaceBuildingService : IPlaceBuildingService, IPersistentService
    {
        private readonly IBuildingService _buildingService;
        private readonly IBuildingToPlaceService _buildingToPlaceService;
        private readonly IBuildingFactory _buildingFactory;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly BuildingDefinitions _definitions;
        private readonly BuildingsModifiers _modifiers;
        private readonly ITileService _tileService;
        private readonly ReactiveProperty<bool> _placementOngoing = new();
        /// <summary>
        /// Starts at Position.Origin until the first hover arrives, so an Initiate before any hover
        /// puts the preview there.
        /// </summary>
        private readonly ReactiveProperty<Position> _hoveredPosition = new(Position.Origin);
        private readonly Subject<BuildingCanBePlacedStatus> _statusChanged = new();
        /// <summary>
        /// Set by Initiate and left as it is by Abort, so BuildingTypeToPlace keeps resolving the
        /// last chosen type.
        /// </summary>
        private BuildingType _type;

        public PlaceBuildingService(IBuildingService buildingService, IBuildingToPlaceService buildingToPlaceService,
            IBuildingFactory buildingFactory, IResourceAccountService resourceAccountService,
            BuildingDefinitions definitions, BuildingsModifiers modifiers, ITileService tileService,
            IPositionService positionService, IQuadrantService quadrantService, IMapShapeService mapShapeService)
        {
            _tileService = tileService;
            _buildingService = buildingService;
            _buildingToPlaceService = buildingToPlaceService;
            _buildingFactory = buildingFactory;
            _resourceAccountService = resourceAccountService;
            _definitions = definitions;
            _modifiers = modifiers;
            // Every hover arrives here, also while no placement goes on, so the hovered position
            // is already current when Initiate creates the preview.
            positionService.OnPositionHoveredAsObservable().Subscribe(Hover);
            // Each quadrant's status stream is reduced to its changes and paired with the one
            // before. Only the step from Discovered straight to Unlocked places a fire. For
            // example, Discovered, Discovered, Unlocked becomes the pair (Discovered, Unlocked),
            // and that places one fire. Repeated Unlocked notices do not form a new pair, and a
            // quadrant that reaches Unlocked from any other status gets no fire.
            foreach (IQuadrant quadrant in quadrantService.Quadrants)
            {
                quadrant.OnChangedAsObservable().Select(changed => changed.Status).DistinctUntilChanged().Pairwise()
                    .Where(status => status.Previous == QuadrantStatus.Discovered && status.Current == QuadrantStatus.Unlocked)
                    .Subscribe(_ => PlaceOutpostFire(quadrant.Id, mapShapeService.Shape.GetQuadrant(quadrant.Id).Center));
            }
        }

        public bool PlacementOngoing => _placementOngoing.Value;

        public IBuilding BuildingToPlace { get; private set; }

        private Position HoveredPosition => _hoveredPosition.Value;

        public bool CanBePlacedAtHoveredPosition => CanBePlacedAt(HoveredPosition);

        /// <summary>
        /// Whether the account of the hovered tile's quadrant can pay the costs.
        /// </summary>
        public bool HasEnoughResourcesToPlace =>
            _resourceAccountService.GetAccount(QuadrantAt(HoveredPosition)).Has(BuildingTypeToPlace.Costs);

        /// <summary>
        /// PlaceAtHoveredPosition checks this before it pays, so a placement never charges for a
        /// refused tile.
        /// </summary>
        public bool CanBePlaced => PlacementOngoing && CanBePlacedAtHoveredPosition && HasEnoughResourcesToPlace;

        /// <summary>
        /// Looked up anew on each read from the current type.
        /// </summary>
        private IBuildingToPlace BuildingTypeToPlace => _buildingToPlaceService.FindByType(_type);

        /// <summary>
        /// The preview is only created, not handed to the building service, so it neither occupies
        /// a tile nor counts towards a limit. Calling this during a placement replaces both type
        /// and preview, and UpdateStatuses repaints every tile for the new type.
        /// </summary>
        public void Initiate(BuildingType type)
        {
            _type = type;
            BuildingToPlace = _buildingFactory.Create(type, HoveredPosition, QuadrantAt(HoveredPosition));
            _placementOngoing.Value = true;
            UpdateStatuses();
        }

        /// <summary>
        /// The new position is stored before the two updates because StatusAt compares against it.
        /// Moving from A to B repaints A as CanBePlaced or CanNotBePlaced and B as the Highlight
        /// variant. No other tile is recomputed here.
        /// </summary>
        public void Hover(Position position)
        {
            Position previous = HoveredPosition;
            _hoveredPosition.Value = position;
            if (PlacementOngoing)
            {
                UpdateStatus(previous);
                UpdateStatus(position);
                _statusChanged.OnNext(StatusAt(position));
            }
        }

        /// <summary>
        /// Abort runs only after a successful placement, so a refused Place leaves the placement
        /// going.
        /// </summary>
        public void Place()
        {
            if (PlaceAtHoveredPosition(true))
            {
                Abort();
            }
        }

        /// <summary>
        /// After a placement every tile is repainted, since the new building occupies tiles and may
        /// have brought its type to its limit. The preview stays for the next placement.
        /// </summary>
        public void PlaceAndContinue()
        {
            if (PlaceAtHoveredPosition(false))
            {
                UpdateStatuses();
            }
        }

        /// <summary>
        /// With the placement off, StatusAt gives None everywhere, so UpdateStatuses clears every
        /// indicator and publishes None.
        /// </summary>
        public void Abort()
        {
            BuildingToPlace = null;
            _placementOngoing.Value = false;
            UpdateStatuses();
        }

        /// <summary>
        /// The start of a run: the fire stands at the starting place, and the centre's account holds the starting
        /// resources.
        /// </summary>
        public void PlaceStartingBuildings(Position start)
        {
            // The starting resources go to the centre's account, whatever quadrant the start tile
            // lies in.
            _resourceAccountService.Center.Add(_definitions.StartingResources);
            _buildingService.PlaceBuilding(_buildingFactory.Create(BuildingType.TheFire, start, QuadrantAt(start)), false);
        }

        /// <summary>
        /// The refund is the costs times the refund fraction, raised by the building's refund modifications.
        /// </summary>
        public void Refund(IBuilding building)
        {
            // For example, a refund fraction of 0.5 and modifications summing to 0.25 give 0.75,
            // so a cost of 20 of a resource gives back 15. The refund goes to the building's own
            // quadrant, not to the hovered one.
            float fraction = _definitions.RefundFraction +
                             _modifiers.AllBuildings.RefundFractionModifications.Sum(building.ModificationsContext);
            _resourceAccountService.GetAccount(building.QuadrantId)
                .Add(_buildingToPlaceService.FindByType(building.Type).Costs.Multiply(fraction));
        }

        /// <summary>
        /// Outside a placement every tile is None. Otherwise placeability picks the pair, and the
        /// hovered tile takes its Highlight variant.
        /// </summary>
        public BuildingCanBePlacedStatus StatusAt(Position position)
        {
            if (!PlacementOngoing)
            {
                return BuildingCanBePlacedStatus.None;
            }

            bool hovered = position == HoveredPosition;
            return CanBePlacedAt(position)
                ? hovered ? BuildingCanBePlacedStatus.CanBePlacedHighlight : BuildingCanBePlacedStatus.CanBePlaced
                : hovered ? BuildingCanBePlacedStatus.CanNotBePlacedHighlight : BuildingCanBePlacedStatus.CanNotBePlaced;
        }

        public IObservable<bool> OnPlacementOngoingChangedAsObservable()
        {
            // Skip(1) drops the current value a ReactiveProperty gives each new subscriber, so
            // observers hear only the changes.
            return _placementOngoing.Skip(1);
        }

        public IObservable<Position> OnPositionChangedAsObservable()
        {
            // Gives each subscriber the current position first, then each new one.
            return _hoveredPosition;
        }

        public IObservable<BuildingCanBePlacedStatus> OnStatusChangedAsObservable()
        {
            // The Subject keeps no value, so a subscriber hears only the updates after it
            // subscribed.
            return _statusChanged;
        }

        public void WriteTo(GameData gameData)
        {
            // The buildings are saved in the order of Buildings, which ReadFrom replays. The
            // preview is not among them. The fire radius is stored only for fire buildings and the
            // stock only for resource-counting ones, with 0 for all others.
            gameData.buildings.buildings = _buildingService.Buildings.Select(building => new BuildingsData.BuildingEntry
            {
                type = building.Type,
                q = building.Center.Q,
                r = building.Center.R,
                quadrant = building.QuadrantId,
                active = building.Active,
                fireRadius = building is FireBuilding fire ? fire.Light.Radius : 0,
                stock = building is IResourceCountingBuilding counting ? counting.ResourceCounter.Count : 0
            }).ToList();
        }

        /// <summary>
        /// Nothing is charged on loading. Activity, fire radius and stock are set before
        /// PlaceBuilding, so the placement's observers already see the loaded values. A saved
        /// radius outside the definition's range is clamped by the FireLight.Radius setter.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            foreach (BuildingsData.BuildingEntry entry in gameData.buildings.buildings)
            {
                Building building = _buildingFactory.Create(entry.type, new Position(entry.q, entry.r), entry.quadrant);
                building.Activatable.SetActive(entry.active);
                if (building is FireBuilding fire)
                {
                    fire.Light.Radius = entry.fireRadius;
                }

                if (building is IResourceCountingBuilding counting)
                {
                    counting.ResourceCounter.Count = entry.stock;
                }

                _buildingService.PlaceBuilding(building, false);
            }
        }

        /// <summary>
        /// Checks, then pays from the hovered quadrant, then creates a fresh building rather than
        /// reusing the preview, then places it.
        /// </summary>
        private bool PlaceAtHoveredPosition(bool select)
        {
            if (!CanBePlaced)
            {
                return false;
            }

            QuadrantId quadrantId = QuadrantAt(HoveredPosition);
            _resourceAccountService.GetAccount(quadrantId).Remove(BuildingTypeToPlace.Costs);
            Building building = _buildingFactory.Create(_type, HoveredPosition, quadrantId);
            _buildingService.PlaceBuilding(building, select);
            if (_type == BuildingType.CropFarm)
            {
                // Each tile of a crop farm's area other than its centre that exists, is explored
                // and is free gets a crop field. The field belongs to the quadrant of its own tile
                // and costs nothing.
                foreach (Position field in building.Area.Where(position => position != building.Center && IsFreeAndExplored(position)))
                {
                    _buildingService.PlaceBuilding(_buildingFactory.Create(BuildingType.CropField, field, QuadrantAt(field)), false);
                }
            }

            return true;
        }

        /// <summary>
        /// The outpost's fire stands at the centre of its quadrant, unless a building stands there already.
        /// </summary>
        private void PlaceOutpostFire(QuadrantId quadrantId, Position center)
        {
            if (!_buildingService.IsOccupied(center))
            {
                _buildingService.PlaceBuilding(_buildingFactory.Create(BuildingType.OutpostFire, center, quadrantId), false);
            }
        }

        private bool IsFreeAndExplored(Position position)
        {
            // A position without a tile counts as neither explored nor free, and Get is reached
            // only once Exists has held.
            return _tileService.Exists(position) && _tileService.Get(position).IsExplored && !_buildingService.IsOccupied(position);
        }

        /// <summary>
        /// A building stands on an explored, free tile, in an outpost or in the centre if its type asks for it, and
        /// within the limit of its type per camp.
        /// </summary>
        private bool CanBePlacedAt(Position position)
        {
            IBuildingToPlace buildingToPlace = BuildingTypeToPlace;
            if (!IsFreeAndExplored(position))
            {
                return false;
            }

            QuadrantId quadrantId = QuadrantAt(position);
            // A MustBeInOutpost type stands only on outpost quadrants, and a MustBePlacedInCenter
            // type only on the others. The limit counts standing buildings of the same type in the
            // same quadrant. With a limit of 1, a second one in that quadrant fails while one in
            // another quadrant passes.
            return buildingToPlace.CanBePlaced &&
                   (!buildingToPlace.MustBeInOutpost || quadrantId.IsOutpostQuadrant()) &&
                   (!buildingToPlace.MustBePlacedInCenter || !quadrantId.IsOutpostQuadrant()) &&
                   (!buildingToPlace.HasLimit || _buildingService.Buildings.Count(building =>
                       building.Type == _type && building.QuadrantId == quadrantId) < buildingToPlace.Limit);
        }

        private QuadrantId QuadrantAt(Position position)
        {
            // Positions without a tile fall back to the centre quadrant. They already fail
            // CanBePlacedAt, but they still pick the centre's account for
            // HasEnoughResourcesToPlace.
            return _tileService.Exists(position) ? _tileService.Get(position).QuadrantId : QuadrantId.Center;
        }

        /// <summary>
        /// Each tile shows its status, and the hovered one the change.
        /// </summary>
        private void UpdateStatuses()
        {
            // Every tile is recomputed because a new type or a new building can change the status
            // of any tile. The hovered status is then published once.
            foreach (ITile tile in _tileService.Tiles)
            {
                UpdateStatus(tile.Position);
            }

            _statusChanged.OnNext(StatusAt(HoveredPosition));
        }

        private void UpdateStatus(Position position)
        {
            // Positions without a tile and tiles without such an indicator are left alone.
            if (_tileService.Exists(position) &&
                _tileService.Get(position).BuildingCanBePlaced is BuildingCanBePlacedIndicator indicator)
            {
                indicator.Status = StatusAt(position);
            }
        }
    }
}
