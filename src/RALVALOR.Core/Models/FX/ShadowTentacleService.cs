/*
 * Holds the set of positions the shadow tentacles reach and publishes a new set only when it
 * differs from the last one.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.FX
{
    public class ShadowTentacleService : IShadowTentacleService
    {
        private readonly Subject<ISet<Position>> _shadowTentacleChanged = new();
        private ISet<Position> _reached = new HashSet<Position>();

        public IObservable<ISet<Position>> OnShadowTentacleChangedAsObservable()
        {
            return _shadowTentacleChanged;
        }

        public void Reach(IEnumerable<Position> positions)
        {
            var reached = new HashSet<Position>(positions);
            // The comparison ignores order and duplicates, so reaching the same tiles on every
            // tick emits nothing, while an empty set after a non-empty one is published.
            if (!reached.SetEquals(_reached))
            {
                _reached = reached;
                _shadowTentacleChanged.OnNext(reached);
            }
        }
    }
}
