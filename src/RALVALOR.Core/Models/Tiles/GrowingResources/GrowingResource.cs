/*
 * One growing resource at a fixed place index. It gets a harvester id when harvesting starts and
 * is announced as harvested afterwards. Its harvester is never cleared here; GrowingResources
 * removes it from its list once it is harvested.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    public abstract class GrowingResource<T> : IGrowingResource<T>
    {
        private readonly Subject<Unit> _startHarvest = new();
        private readonly Subject<Unit> _harvested = new();

        protected GrowingResource(int index)
        {
            Index = index;
        }

        public int Index { get; }

        public int? Harvester { get; private set; }

        public IObservable<Unit> OnResourceStartHarvestAsObservable()
        {
            return _startHarvest;
        }

        public IObservable<Unit> OnResourceHarvestedAsObservable()
        {
            return _harvested;
        }

        internal void StartHarvest(int harvester)
        {
            // Set before the event, so subscribers can read who is harvesting.
            Harvester = harvester;
            _startHarvest.OnNext(Unit.Default);
        }

        internal void Harvest()
        {
            _harvested.OnNext(Unit.Default);
        }
    }
}
