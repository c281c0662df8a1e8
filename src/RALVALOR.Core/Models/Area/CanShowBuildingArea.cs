using System;
using UniRx;

namespace RALVALOR.Core.Models.Area
{
    public class CanShowBuildingArea : ICanShowBuildingArea
    {
        private readonly ReactiveProperty<bool> _shown = new(false);

        public IObservable<bool> OnStatusChangedAsObservable()
        {
            return _shown;
        }
    }
}
