using System;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    public class LightningService : ILightningService
    {
        private readonly Subject<Position> _lightningChanged = new();

        public IObservable<Position> OnLightningChangedAsObservable()
        {
            return _lightningChanged;
        }

        public void Strike(Position position)
        {
            _lightningChanged.OnNext(position);
        }
    }
}
