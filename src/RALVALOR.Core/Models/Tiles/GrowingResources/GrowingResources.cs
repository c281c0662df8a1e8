/*
 * Keeps a tile's resources of one kind at distinct place indexes, filled up to the maximum when
 * created. Harvesting takes two steps. BeginHarvesting reserves free resources for a harvester id,
 * and EndHarvesting removes everything that id reserved and publishes the new count. Grow is
 * called once per tick and adds a resource in the lowest free place whenever the balancing's
 * number of ticks has passed. Restore rebuilds the list without raising any event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// Resources that grow back, one at a time, up to their maximum; they start fully grown.
    /// </summary>
    public class GrowingResources<T> : IGrowingResources<T>, IHarvestableResources where T : GrowingResource<T>
    {
        private readonly List<T> _resources = new();
        private readonly Subject<IGrowingResource<T>> _resourceSpawned = new();
        private readonly Subject<GrowingResourceCountChangedResult> _countChanged = new();
        private readonly GrowingResourceBalancing _balancing;
        private readonly Func<int, T> _create;
        /// <summary>
        /// Ticks since the last growth. They only count while below the maximum, and harvesting and
        /// Restore do not reset them.
        /// </summary>
        private int _ticksGrowing;

        public GrowingResources(GrowingResourceBalancing balancing, Func<int, T> create)
        {
            _balancing = balancing;
            _create = create;
            _resources.AddRange(Enumerable.Range(0, balancing.Maximum).Select(create));
        }

        public IReadOnlyList<IGrowingResource<T>> Resources => _resources;

        public int Count => _resources.Count;

        /// <summary>
        /// True while at least one resource is not reserved.
        /// </summary>
        public bool HasAnyResourceToHarvest => _resources.Any(resource => resource.Harvester == null);

        public bool IsBeingHarvestedBy(int harvesterId) => _resources.Any(resource => resource.Harvester == harvesterId);

        public IObservable<IGrowingResource<T>> OnResourceSpawnedAsObservable()
        {
            return _resourceSpawned;
        }

        public IObservable<GrowingResourceCountChangedResult> OnCountChangedAsObservable()
        {
            return _countChanged;
        }

        public void BeginHarvesting(int harvesterId, int count)
        {
            // Reserves at most count free resources, in list order: with 3 free and a count of 5,
            // all 3 are reserved. The choice is collected into a list before any is reserved.
            foreach (T resource in _resources.Where(resource => resource.Harvester == null).Take(count).ToList())
            {
                resource.StartHarvest(harvesterId);
            }
        }

        public void EndHarvesting(int harvesterId)
        {
            List<T> harvested = _resources.Where(resource => resource.Harvester == harvesterId).ToList();
            // A harvester with nothing reserved changes nothing and raises no event.
            if (harvested.Count == 0)
            {
                return;
            }

            int oldCount = Count;
            // The resources are removed before their harvested events, so subscribers already see
            // the new count. For example, with 4 trees of which 2 are reserved by id 7, the count
            // event goes from 4 to 2.
            _resources.RemoveAll(harvested.Contains);
            harvested.ForEach(resource => resource.Harvest());
            _countChanged.OnNext(new GrowingResourceCountChangedResult(oldCount, Count));
        }

        /// <summary>
        /// Back to the given number, as saved: the first places grown, none harvested.
        /// </summary>
        internal void Restore(int count)
        {
            _resources.Clear();
            // Capped at the maximum: with a maximum of 4, a saved 6 gives indexes 0 to 3. Nothing
            // is announced, and the tick count is kept.
            _resources.AddRange(Enumerable.Range(0, Math.Min(count, _balancing.Maximum)).Select(_create));
        }

        /// <summary>
        /// One tick of growth: below the maximum, a new one grows in the first free place every few ticks.
        /// </summary>
        public void Grow()
        {
            // The tick counter only advances below the maximum. With 240 ticks to grow, calls 1 to
            // 239 return here, and the 240th grows one and starts the count again.
            if (Count >= _balancing.Maximum || ++_ticksGrowing < _balancing.TicksToGrow)
            {
                return;
            }

            _ticksGrowing = 0;
            // Indexes stay distinct and fewer than the maximum are used, so a free index always
            // exists. For example, with a maximum of 4 and places 1 and 3 in use, the new resource
            // grows at 0.
            int index = Enumerable.Range(0, _balancing.Maximum).First(free => _resources.All(resource => resource.Index != free));
            T resource = _create(index);
            _resources.Add(resource);
            _resourceSpawned.OnNext(resource);
            // Exactly one resource was added, so the old count is Count - 1.
            _countChanged.OnNext(new GrowingResourceCountChangedResult(Count - 1, Count));
        }
    }
}
