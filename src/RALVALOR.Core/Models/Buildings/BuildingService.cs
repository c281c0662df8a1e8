using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    public class BuildingService : IBuildingService, ITimeDependent, IPersistentService
    {
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IBuildingFactory _buildingFactory;
        private readonly BuildingDefinitions _definitions;
        private readonly List<IBuilding> _buildings = new();
        private readonly Subject<IBuilding> _placed = new();
        private readonly Subject<IBuilding> _focused = new();
        private readonly Subject<IReadOnlyList<IBuilding>> _changed = new();

        public BuildingService(IResourceAccountService resourceAccountService, IBuildingFactory buildingFactory,
            BuildingDefinitions definitions)
        {
            _resourceAccountService = resourceAccountService;
            _buildingFactory = buildingFactory;
            _definitions = definitions;
        }

        public IReadOnlyList<IBuilding> Buildings
        {
            get
            {
                lock (_buildings)
                {
                    return _buildings.ToArray();
                }
            }
        }

        public IEnumerable<T> GetBuildingsOfType<T>()
        {
            return Buildings.OfType<T>();
        }

        public bool IsOccupied(Position position)
        {
            return Buildings.Any(building => building.Positions.Contains(position));
        }

        public void PlaceBuilding(IBuilding building, bool select)
        {
            if (building.Positions.Any(IsOccupied))
            {
                throw new ArgumentException($"{building} stands on a tile another building occupies.");
            }

            lock (_buildings)
            {
                _buildings.Add(building);
            }

            building.OnDestroyedAsObservable().Subscribe(_ => Remove(building));
            if (building is Building focusable)
            {
                focusable.OnFocusedAsObservable().Subscribe(_ => _focused.OnNext(building));
            }

            _placed.OnNext(building);
            _changed.OnNext(Buildings);
            if (select)
            {
                building.Tags.Add(Tag.Selected);
            }
        }

        /// <summary>
        /// The start of a run: the fire stands at the starting place, and the centre's account holds the starting
        /// resources.
        /// </summary>
        public void PlaceStartingBuildings(Position start)
        {
            _resourceAccountService.Center.Add(_definitions.StartingResources);
            PlaceBuilding(_buildingFactory.Create(BuildingType.TheFire, start, QuadrantId.Center), false);
        }

        /// <summary>
        /// Each building that works with the ticks does so, with the account of its quadrant.
        /// </summary>
        public void DoTick(Tick tick)
        {
            foreach (ITickingBuilding building in GetBuildingsOfType<ITickingBuilding>())
            {
                building.Tick(_resourceAccountService.GetAccount(building.QuadrantId));
            }
        }

        public IObservable<IBuilding> OnBuildingPlacedAsObservable()
        {
            return _placed;
        }

        public IObservable<IBuilding> OnBuildingFocusedAsObservable()
        {
            return _focused;
        }

        public IObservable<IReadOnlyList<IBuilding>> OnBuildingsChangedAsObservable()
        {
            return _changed.StartWith(Buildings);
        }

        public void WriteTo(GameData gameData)
        {
            gameData.buildings.buildings = Buildings.Select(building => new BuildingsData.BuildingEntry
            {
                type = building.Type,
                q = building.Center.Q,
                r = building.Center.R,
                quadrant = building.QuadrantId,
                active = building.Active,
                fireRadius = building is FireBuilding fire ? fire.Light.Radius : 0
            }).ToList();
        }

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

                PlaceBuilding(building, false);
            }
        }

        private void Remove(IBuilding building)
        {
            lock (_buildings)
            {
                _buildings.Remove(building);
            }

            _changed.OnNext(Buildings);
        }
    }
}
