/*
 * Keeps the monument's scaffolds in the order they were added and announces each new one. All
 * returns a copy, so callers cannot change the stored list.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Scaffolds
{
    public class MonumentScaffolds
    {
        private readonly List<MonumentScaffold> _scaffolds = new();
        /// <summary>
        /// Emits only scaffolds added after subscribing; earlier ones must be read from All.
        /// </summary>
        private readonly Subject<MonumentScaffold> _added = new();

        public IReadOnlyList<MonumentScaffold> All => _scaffolds.ToArray();

        public void Add(MonumentScaffold scaffold)
        {
            _scaffolds.Add(scaffold);
            _added.OnNext(scaffold);
        }

        public IObservable<MonumentScaffold> OnScaffoldAddedAsObservable()
        {
            return _added;
        }
    }
}
