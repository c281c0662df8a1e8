/*
 * Keeps the monument's pillars in the order they were added and announces each new one. All hands
 * out a copy, so callers cannot alter the stored list.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Pillars
{
    public class MonumentPillars
    {
        private readonly List<MonumentPillar> _pillars = new();
        /// <summary>
        /// Emits only additions made after subscribing; pillars that already exist must be read
        /// from All.
        /// </summary>
        private readonly Subject<MonumentPillar> _added = new();

        public IReadOnlyList<MonumentPillar> All => _pillars.ToArray();

        public void Add(MonumentPillar pillar)
        {
            _pillars.Add(pillar);
            _added.OnNext(pillar);
        }

        public IObservable<MonumentPillar> OnPillarAddedAsObservable()
        {
            return _added;
        }
    }
}
