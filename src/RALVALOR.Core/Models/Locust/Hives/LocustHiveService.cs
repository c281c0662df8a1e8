using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using UniRx;

namespace RALVALOR.Core.Models.Locust.Hives
{
    public class LocustHiveService : ILocustHiveService
    {
        private const float HiveHealth = 100f;

        private readonly ITileService _tileService;
        private readonly List<LocustHive> _hives = new();
        private readonly Subject<ILocustHive> _hiveSpawned = new();
        private readonly Subject<(ILocustHive Hive, LocustHiveDestroyReason Reason)> _hiveDestroyed = new();
        private readonly ReactiveProperty<int> _count = new();
        private int _nextId;

        public LocustHiveService(ITileService tileService)
        {
            _tileService = tileService;
        }

        public IReadOnlyList<ILocustHive> Hives => _hives;

        public int Count => _hives.Count;

        /// <summary>
        /// Spawns the hives on free tiles of the quadrant, none covering a tile of another.
        /// </summary>
        public void SpawnHives(int count, QuadrantId quadrantId)
        {
            foreach (Position center in ChooseCenters(count, quadrantId))
            {
                var hive = new LocustHive(_nextId++, center, HiveHealth);
                hive.OnDestroyedAsObservable().Subscribe(OnDestroyed);
                _hives.Add(hive);
                _count.Value = Count;
                _hiveSpawned.OnNext(hive);
            }
        }

        public void ClearAllHives()
        {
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

        private void OnDestroyed((ILocustHive Hive, LocustHiveDestroyReason Reason) destruction)
        {
            _hives.Remove((LocustHive)destruction.Hive);
            _count.Value = Count;
            _hiveDestroyed.OnNext(destruction);
        }

        private IEnumerable<Position> ChooseCenters(int count, QuadrantId quadrantId)
        {
            throw new NotImplementedException("waits for: the positions of a quadrant and their tiles' land and hive (issue 10)");
        }
    }
}
