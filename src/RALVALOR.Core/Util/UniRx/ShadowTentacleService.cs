using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    public class ShadowTentacleService : IShadowTentacleService
    {
        private readonly Subject<ISet<Position>> _shadowTentacleChanged = new();

        public IObservable<ISet<Position>> OnShadowTentacleChangedAsObservable()
        {
            return _shadowTentacleChanged;
        }

        public void Reach(IEnumerable<Position> positions)
        {
            _shadowTentacleChanged.OnNext(new HashSet<Position>(positions));
        }
    }
}
