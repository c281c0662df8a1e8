/*
 * Keeps the list of placed buildings and tells listeners about placements, focus requests and each
 * change of the list. Placing a building subscribes to its destroyed and focused events, so
 * destroying it removes it and a focus request is passed on together with the building. Each tick
 * reaches every building that implements ITickingBuilding, together with the resource account of
 * its quadrant. Reads hand out copies taken under a lock on the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    public class BuildingService : IBuildingService, ITimeDependent
    {
        private readonly IResourceAccountService _resourceAccountService;
        private readonly List<IBuilding> _buildings = new();
        private readonly Subject<IBuilding> _placed = new();
        private readonly Subject<IBuilding> _focused = new();
        private readonly Subject<IReadOnlyList<IBuilding>> _changed = new();

        public BuildingService(IResourceAccountService resourceAccountService)
        {
            _resourceAccountService = resourceAccountService;
        }

        public IReadOnlyList<IBuilding> Buildings
        {
            get
            {
                lock (_buildings)
                {
                    // A copy, so callers can enumerate it while buildings are added or removed.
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
            // If any tile is already held by a placed building, the whole placement fails, and
            // nothing is added or announced.
            if (building.Positions.Any(IsOccupied))
            {
                throw new ArgumentException($"{building} stands on a tile another building occupies.");
            }

            lock (_buildings)
            {
                _buildings.Add(building);
            }

            // Destroying the building later removes it and sends a new list.
            building.OnDestroyedAsObservable().Subscribe(_ => Remove(building));
            // Only buildings deriving from Building can report focus; other IBuilding
            // implementations are placed without it.
            if (building is Building focusable)
            {
                focusable.OnFocusedAsObservable().Subscribe(_ => _focused.OnNext(building));
            }

            _placed.OnNext(building);
            _changed.OnNext(Buildings);
            // The selection tag is added after the placed and changed notifications have gone out.
            if (select)
            {
                building.Tags.Add(Tag.Selected);
            }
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
            // Buildings is read when this method is called, so a subscriber first gets the list as
            // it was then, followed by each later change.
            return _changed.StartWith(Buildings);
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
