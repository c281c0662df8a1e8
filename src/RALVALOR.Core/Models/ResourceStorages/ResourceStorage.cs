/*
 * Each resource type has a reactive property holding its amount, and Add and Remove change it
 * under a lock on the amount map. Produce also adds to today's tally, and EndDay moves that tally
 * into the last day's, which DailyProduction reads, so it lags a day behind. Observers get either
 * one type's amount stream or a stream of the whole store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// The resources of a quadrant (or of the tribe's centre), with what the buildings produced into it each day.
    /// </summary>
    public class ResourceStorage : IResourceStorage
    {
        private readonly Dictionary<ResourceType, ReactiveProperty<float>> _amounts;
        /// <summary>
        /// Only Produce adds here; EndDay empties the tally.
        /// </summary>
        private readonly Dictionary<ResourceType, float> _addedToday = new();
        private readonly Dictionary<ResourceType, float> _addedLastDay = new();

        public ResourceStorage()
        {
            // Every type from Enums.GetValues starts at 0; an alias such as Berries has Food's
            // value and so shares Food's property.
            _amounts = Enums.GetValues<ResourceType>()
                .ToDictionary(type => type, _ => new ReactiveProperty<float>());
        }

        public float Amount(ResourceType type)
        {
            return _amounts[type].Value;
        }

        public bool Has(ResourceType type, float amount)
        {
            // Holding exactly the amount counts: with 5 Wood, Has(Wood, 5) is true.
            return Amount(type) >= amount;
        }

        public bool Has(Resources resources)
        {
            // An empty Resources passes.
            return resources.All(entry => Has(entry.Type, entry.Amount));
        }

        public void Add(ResourceType type, float amount)
        {
            lock (_amounts)
            {
                _amounts[type].Value += amount;
            }
        }

        public void Produce(ResourceType type, float amount)
        {
            lock (_amounts)
            {
                // The lock is reentrant, so the nested Add can take it again. Producing 3 Wood
                // twice in a day leaves 6 in today's tally.
                _addedToday[type] = _addedToday.GetValueOrDefault(type) + amount;
                Add(type, amount);
            }
        }

        public void Add(Resources resources)
        {
            foreach (ResourceAmount entry in resources)
            {
                Add(entry.Type, entry.Amount);
            }
        }

        public void Remove(ResourceType type, float amount)
        {
            lock (_amounts)
            {
                // There is no floor here: removing 5 from 3 leaves -2.
                _amounts[type].Value -= amount;
            }
        }

        public void Remove(Resources resources)
        {
            foreach (ResourceAmount entry in resources)
            {
                Remove(entry.Type, entry.Amount);
            }
        }

        public float RemoveUpTo(ResourceType type, float amount)
        {
            lock (_amounts)
            {
                // With 3 held and 5 asked, 3 is taken and returned.
                float removed = Math.Min(amount, Amount(type));
                _amounts[type].Value -= removed;
                return removed;
            }
        }

        public float DailyProduction(ResourceType type)
        {
            lock (_amounts)
            {
                return _addedLastDay.GetValueOrDefault(type);
            }
        }

        /// <summary>
        /// A day is over: what was produced today becomes the last day's production.
        /// </summary>
        public void EndDay()
        {
            lock (_amounts)
            {
                // Clearing first makes a type produced yesterday but not today read 0.
                _addedLastDay.Clear();
                foreach ((ResourceType type, float amount) in _addedToday)
                {
                    _addedLastDay[type] = amount;
                }

                _addedToday.Clear();
            }
        }

        public IObservable<float> OnChangedAsObservable(ResourceType type)
        {
            return _amounts[type];
        }

        public string Localize()
        {
            return ToResources().Localize();
        }

        /// <summary>
        /// The amounts it holds now.
        /// </summary>
        public Resources ToResources()
        {
            // Zero and negative amounts are left out.
            return _amounts.Keys.Where(type => Amount(type) > 0)
                .Aggregate(new Resources(), (resources, type) => resources.With(type, Amount(type)));
        }

        /// <summary>
        /// Takes over the amounts of a saved run, without counting them as produced.
        /// </summary>
        public void Restore(Resources resources)
        {
            foreach (ResourceAmount entry in resources)
            {
                // Setting the value directly leaves today's production tally untouched; types not
                // in the saved amounts keep theirs.
                _amounts[entry.Type].Value = entry.Amount;
            }
        }

        public IObservable<IResourceStorage> OnChangedAsObservable()
        {
            // Skip(1) drops the current value each property replays on subscribe, so only real
            // changes pass, and StartWith puts the store first in their place.
            return _amounts.Values.Select(amount => amount.Skip(1)).Merge().Select(_ => (IResourceStorage)this)
                .StartWith(this);
        }
    }
}
