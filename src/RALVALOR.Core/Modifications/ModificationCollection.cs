/*
 * Stores modifications in a list guarded by a lock and reads them only through copies taken under
 * that lock, so enumerating and summing work on a fixed snapshot while others add or remove. Add
 * always notifies; Remove notifies only when something matched the id. Sum adds the values whose
 * condition matches the context: unconditional values 2 and 3 plus 5 for a building type give 5
 * with no context and 10 with a context holding that type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace RALVALOR.Core.Modifications
{
    public class ModificationCollection : IModifications
    {
        private readonly List<Modification> _modifications = new();
        private readonly Subject<IModifications> _changed = new();

        public IEnumerable<Modification> FindAll(bool includeConditional = false)
        {
            return Snapshot().Where(modification => includeConditional || modification.Condition == null);
        }

        public IEnumerable<Modification> FindAllMatching(ModificationsContext context)
        {
            return Snapshot().Where(modification => modification.Matches(context));
        }

        public float Sum(ModificationsContext context = null)
        {
            return FindAllMatching(context).Sum(modification => modification.Value);
        }

        public void Add(Modification modification)
        {
            lock (_modifications)
            {
                _modifications.Add(modification);
            }

            // Notifying after the lock is released keeps subscriber code from running while it is
            // held.
            _changed.OnNext(this);
        }

        public void Remove(object id)
        {
            int removed;
            lock (_modifications)
            {
                // Removes every modification with an equal id, not just the first one.
                removed = _modifications.RemoveAll(modification => Equals(modification.Id, id));
            }

            if (removed > 0)
            {
                _changed.OnNext(this);
            }
        }

        public IObservable<IModifications> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IEnumerator<Modification> GetEnumerator()
        {
            return Snapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<Modification> Snapshot()
        {
            lock (_modifications)
            {
                return _modifications.ToList();
            }
        }
    }
}
