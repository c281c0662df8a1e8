using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    public class ShadowFogService : IShadowFogService
    {
        private readonly Subject<ISet<Position>> _shadowFogChanged = new();

        public IObservable<ISet<Position>> OnShadowFogChangedAsObservable()
        {
            return _shadowFogChanged;
        }

        public void Cover(IEnumerable<Position> positions)
        {
            _shadowFogChanged.OnNext(new HashSet<Position>(positions));
        }
    }
}
