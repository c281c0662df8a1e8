using System;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// The on/off switch of a building and whether it may be switched now.
    /// </summary>
    public class Activatable
    {
        private readonly ReactiveProperty<bool> _active = new(true);
        private readonly ReactiveProperty<bool> _canBeActivated = new(true);

        public bool Active => _active.Value;

        public bool CanBeActivated
        {
            get => _canBeActivated.Value;
            set => _canBeActivated.Value = value;
        }

        public void Toggle()
        {
            _active.Value = !_active.Value;
        }

        public void SetActive(bool active)
        {
            _active.Value = active;
        }

        /// <summary>
        /// Whether the building is on now, then each change.
        /// </summary>
        public IObservable<bool> OnChangedAsObservable()
        {
            return _active;
        }

        /// <summary>
        /// Whether it may be switched now, then each change.
        /// </summary>
        public IObservable<bool> OnCanBeChangedChangedAsObservable()
        {
            return _canBeActivated;
        }
    }
}
