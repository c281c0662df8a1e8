/*
 * Tracks the active district and a cooldown counted in ticks. A player change (SetActiveDistrict
 * without insinuation, or UnsetActiveDistrict) is made only when the cooldown is zero, and it
 * restarts the cooldown; Tick lowers it by one per call. Both values are ReactiveProperties, so
 * subscribers get the current value first and then each change.
 */
using System;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Districts
{
    public class DistrictActivity : IDistrictActivity
    {
        private readonly float _cooldownInTicks;
        private readonly ReactiveProperty<Optional<MonumentDistrictType>> _activeDistrict =
            new(Optional.Empty<MonumentDistrictType>());
        private readonly ReactiveProperty<float> _cooldown = new();

        public DistrictActivity(float cooldownInTicks)
        {
            _cooldownInTicks = cooldownInTicks;
        }

        public Optional<MonumentDistrictType> ActiveDistrict => _activeDistrict.Value;

        /// <summary>
        /// Starts true, as the cooldown starts at 0, so the first player change is always allowed.
        /// </summary>
        public bool CanChangeActiveDistrict => _cooldown.Value <= 0;

        public void SetActiveDistrict(MonumentDistrictType districtType, bool insinuateChange)
        {
            if (insinuateChange)
            {
                _activeDistrict.Value = Optional.Of(districtType);
            }
            else if (CanChangeActiveDistrict)
            {
                _activeDistrict.Value = Optional.Of(districtType);
                // Restarts even when the same district was already active.
                _cooldown.Value = _cooldownInTicks;
            }
        }

        public void UnsetActiveDistrict()
        {
            if (CanChangeActiveDistrict)
            {
                _activeDistrict.Value = Optional.Empty<MonumentDistrictType>();
                _cooldown.Value = _cooldownInTicks;
            }
        }

        public void Tick()
        {
            if (_cooldown.Value > 0)
            {
                // Floors at zero: a cooldown of 2.5 becomes 1.5, then 0.5, then 0, so the third
                // tick allows changes again.
                _cooldown.Value = Math.Max(0, _cooldown.Value - 1);
            }
        }

        public IObservable<Optional<MonumentDistrictType>> OnActiveDistrictChangedAsObservable()
        {
            return _activeDistrict;
        }

        public IObservable<float> OnCooldownChangedAsObservable()
        {
            return _cooldown;
        }
    }
}
