/*
 * Keeps the list of live hives and marks each hive on the tiles it covers. Hives enter through
 * Spawn, either from SpawnHives or from a save. They leave only through their own destroyed event,
 * which OnDestroyed handles by unmarking the tiles, removing the hive and forwarding the event.
 * The count and the spawned and destroyed subjects are fed along that same flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Locust.Hives
{
    public class LocustHiveService : ILocustHiveService, IPersistentService
    {
        private readonly ITileService _tileService;
        private readonly float _hiveHealth;
        private readonly List<LocustHive> _hives = new();
        private readonly Subject<ILocustHive> _hiveSpawned = new();
        private readonly Subject<(ILocustHive Hive, LocustHiveDestroyReason Reason)> _hiveDestroyed = new();
        private readonly ReactiveProperty<int> _count = new();
        private int _nextId;

        public LocustHiveService(ITileService tileService, DisasterDefinitions disasterDefinitions)
        {
            _tileService = tileService;
            _hiveHealth = disasterDefinitions.LocustHiveHealth;
        }

        public IReadOnlyList<ILocustHive> Hives => _hives;

        public int Count => _hives.Count;

        /// <summary>
        /// Spawns the hives on tiles of the quadrant whose hive would cover only tiles without a building or another
        /// hive; fewer if there are not enough of them.
        /// </summary>
        public void SpawnHives(int count, QuadrantId quadrantId)
        {
            // Candidates are filtered again before each spawn, because the previous spawn marked
            // its tiles as taken.
            List<ITile> candidates = _tileService.Tiles.Where(tile => tile.QuadrantId == quadrantId).ToList();
            for (var i = 0; i < count; i++)
            {
                // A tile qualifies only if it and all its neighbours exist and hold no building or
                // hive, so no hive sits at the map's edge or overlaps another. A count of 0 or
                // less spawns nothing.
                candidates.RemoveAll(tile => !IsFree(tile.Position) || !tile.Position.NeighbouringPositions.All(IsFree));
                if (candidates.Count == 0)
                {
                    return;
                }

                Spawn(candidates.TakeRandomOne().Position, _hiveHealth);
            }
        }

        public void ClearAllHives()
        {
            // The list is copied first, since each Destroy synchronously removes its hive from
            // _hives through OnDestroyed.
            foreach (LocustHive hive in _hives.ToArray())
            {
                hive.Destroy(LocustHiveDestroyReason.Cleared);
            }
        }

        public IObservable<ILocustHive> OnHiveSpawnedAsObservable()
        {
            return _hiveSpawned;
        }

        public IObservable<(ILocustHive Hive, LocustHiveDestroyReason Reason)> OnAnyHiveDestroyedAsObservable()
        {
            return _hiveDestroyed;
        }

        public IObservable<int> OnCountChangedAsObservable()
        {
            return _count;
        }

        public void WriteTo(GameData gameData)
        {
            // Only the center and health are saved; the id and MaxHealth come from Spawn on
            // reading.
            gameData.eventsAndDisasters.locustHives = _hives
                .Select(hive => new LocustHiveData { q = hive.Center.Q, r = hive.Center.R, health = hive.Health })
                .ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            // Existing hives are cleared first, which fires Cleared destroyed events; ids go on
            // counting from _nextId.
            ClearAllHives();
            foreach (LocustHiveData hive in gameData.eventsAndDisasters.locustHives)
            {
                Spawn(new Position(hive.q, hive.r), hive.health);
            }
        }

        private bool IsFree(Position position)
        {
            if (!_tileService.Exists(position))
            {
                return false;
            }

            ITile tile = _tileService.Get(position);
            return tile.Building.IsEmpty && tile.LocustHive.IsEmpty;
        }

        private void Spawn(Position center, float health)
        {
            // MaxHealth is always the definitions' hive health, and the saved health is then set
            // through damage. With 100 and a saved 40, Damage(60) leaves 40.
            var hive = new LocustHive(_nextId++, center, _hiveHealth);
            hive.Damage(_hiveHealth - health);
            // Tiles are marked before the hive is listed and announced, so spawned subscribers
            // already find it on its tiles.
            SetOnTiles(hive, Optional<ILocustHive>.Of(hive));
            hive.OnDestroyedAsObservable().Subscribe(OnDestroyed);
            _hives.Add(hive);
            _count.Value = Count;
            _hiveSpawned.OnNext(hive);
        }

        private void SetOnTiles(ILocustHive hive, Optional<ILocustHive> value)
        {
            // Positions off the map are skipped; the tile's LocustHive is set through
            // AbstractTile.
            foreach (Position position in hive.Positions.Where(_tileService.Exists))
            {
                ((AbstractTile)_tileService.Get(position)).LocustHive = value;
            }
        }

        private void OnDestroyed((ILocustHive Hive, LocustHiveDestroyReason Reason) destruction)
        {
            // Tiles are unmarked before the event goes out, so destroyed subscribers see those
            // tiles free.
            SetOnTiles(destruction.Hive, Optional<ILocustHive>.Empty);
            _hives.Remove((LocustHive)destruction.Hive);
            _count.Value = Count;
            _hiveDestroyed.OnNext(destruction);
        }
    }
}
