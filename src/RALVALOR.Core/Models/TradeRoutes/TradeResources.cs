/*
 * Holds how much of each resource one direction of a trade takes along, and reports every change.
 * Adds can be checked or clamped against what the source holds right now. Removals floor at zero.
 * Each Set or Clear pushes this object to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The amounts a trip of a trade route takes along, each no more than its source holds.
    /// </summary>
    public class TradeResources : ITradeResources
    {
        /// <summary>
        /// Read afresh on every check, so the limit follows the source's current amount; amounts
        /// already set are not lowered when the source drops.
        /// </summary>
        private readonly Func<ResourceType, int> _available;
        private readonly Dictionary<ResourceType, int> _resources = new();
        private readonly Subject<ITradeResources> _changed = new();

        /// <param name="available">How much of a resource the source holds.</param>
        public TradeResources(Func<ResourceType, int> available)
        {
            _available = available;
        }

        public IReadOnlyDictionary<ResourceType, int> Resources => _resources;

        /// <summary>
        /// Checks the values rather than the entry count, since RemoveUpTo leaves zero entries in
        /// the dictionary.
        /// </summary>
        public bool HasAny => _resources.Values.Any(amount => amount > 0);

        public int Amount(ResourceType resourceType)
        {
            return _resources.GetValueOrDefault(resourceType);
        }

        public bool CanAdd(ResourceType resourceType, int amount)
        {
            return Amount(resourceType) + amount <= _available(resourceType);
        }

        public bool CanRemove(ResourceType resourceType, int amount)
        {
            return Amount(resourceType) >= amount;
        }

        public void Add(ResourceType resourceType, int amount)
        {
            Set(resourceType, Amount(resourceType) + amount);
        }

        public void AddUpTo(ResourceType resourceType, int amount)
        {
            // Never lowers the amount: with 5 set, 10 asked and 8 available it becomes 8; with
            // only 3 available it stays 5.
            Set(resourceType, Math.Max(Amount(resourceType), Math.Min(Amount(resourceType) + amount, _available(resourceType))));
        }

        public void RemoveUpTo(ResourceType resourceType, int amount)
        {
            // With 5 set, removing 8 gives 0.
            Set(resourceType, Math.Max(0, Amount(resourceType) - amount));
        }

        public void Clear()
        {
            _resources.Clear();
            _changed.OnNext(this);
        }

        public Resources ToResources()
        {
            return _resources.Aggregate(new Resources(), (resources, pair) => resources.With(pair.Key, pair.Value));
        }

        public TradeResources Copy()
        {
            // The copy shares the source delegate but has its own subject, and copying sends no
            // change.
            var copy = new TradeResources(_available);
            foreach (var pair in _resources)
            {
                copy._resources[pair.Key] = pair.Value;
            }

            return copy;
        }

        public IObservable<ITradeResources> OnTradeResourcesChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        private void Set(ResourceType resourceType, int amount)
        {
            _resources[resourceType] = amount;
            _changed.OnNext(this);
        }
    }
}
