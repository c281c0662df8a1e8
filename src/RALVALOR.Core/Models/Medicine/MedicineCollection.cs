/*
 * Tracks a set of medicine types and notifies subscribers only when Add or Remove really changes
 * the set. Adding a type that is already present, or removing one that is absent, emits nothing.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.Medicine
{
    /// <summary>
    /// The medicines a building collects.
    /// </summary>
    public class MedicineCollection
    {
        private readonly HashSet<MedicineType> _types = new();
        private readonly Subject<MedicineCollection> _changed = new();

        public bool Contains(MedicineType type)
        {
            return _types.Contains(type);
        }

        public void Add(MedicineType type)
        {
            if (_types.Add(type))
            {
                _changed.OnNext(this);
            }
        }

        public void Remove(MedicineType type)
        {
            if (_types.Remove(type))
            {
                _changed.OnNext(this);
            }
        }

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        public IObservable<MedicineCollection> OnChangedAsObservable()
        {
            // StartWith lets a new subscriber read the current state at once, without waiting for
            // the next change.
            return _changed.StartWith(this);
        }
    }
}
