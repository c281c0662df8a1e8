/*
 * Counts the ticks since the last riot and turns whole days of them into an extra daily influence
 * gain. At each end of day, the day's total goes to the centre account. A riot outbreak resets the
 * count and the offset at once. The count is saved, so the offset can be rebuilt on load.
 */
using System;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe.Riot;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.InfluenceGain
{
    /// <summary>
    /// At the end of each day the centre gains the influence of the day: the base gain, more for each whole day
    /// since the last riot, and the modifications.
    /// </summary>
    public class InfluenceGainService : IInfluenceGainService, ITimeDependent, IPersistentService
    {
        private readonly IResourceAccountService _resourceAccountService;
        private readonly TribeBalancing _balancing;
        private readonly Gain _gain;
        /// <summary>
        /// Starts at 0, so a new game counts from its first tick.
        /// </summary>
        private int _ticksSinceLastRiot;

        public InfluenceGainService(ITribeRiotService riotService, IResourceAccountService resourceAccountService,
            TribeBalancing balancing, TribeModifiers modifiers)
        {
            _resourceAccountService = resourceAccountService;
            _balancing = balancing;
            _gain = new Gain(balancing, modifiers.InfluenceGainModifications);
            riotService.Riot.OnOutbreakAsObservable().Subscribe(_ =>
            {
                // The bonus drops to 0 at once and grows again only after a whole day without
                // riots.
                _ticksSinceLastRiot = 0;
                UpdateOffset();
            });
        }

        public IInfluenceGain InfluenceGain => _gain;

        public void DoTick(Tick tick)
        {
            // Incremented before the check, so the offset first rises once RoundsPerDay ticks have
            // passed and stays put between whole days.
            _ticksSinceLastRiot++;
            if (_ticksSinceLastRiot % Tick.RoundsPerDay == 0)
            {
                UpdateOffset();
            }

            if (tick.IsEndOfDay)
            {
                // Uses the gain as it stands at this tick, offset and modifications included.
                _resourceAccountService.Center.Add(ResourceType.Influence, _gain.Increase);
            }
        }

        public void WriteTo(GameData gameData)
        {
            gameData.tribe.ticksSinceLastRiot = _ticksSinceLastRiot;
        }

        public void ReadFrom(GameData gameData)
        {
            _ticksSinceLastRiot = gameData.tribe.ticksSinceLastRiot;
            // The offset itself is not saved; it is rebuilt from the loaded count.
            UpdateOffset();
        }

        private void UpdateOffset()
        {
            // Integer division counts whole days only: 2.5 days of ticks count as 2, so the offset
            // is twice the per-day amount.
            _gain.SetOffset(_balancing.InfluenceGainPerDaySinceLastRiot * (_ticksSinceLastRiot / Tick.RoundsPerDay));
        }

        private class Gain : IInfluenceGain
        {
            private readonly TribeBalancing _balancing;
            private readonly Subject<IInfluenceGain> _changed = new();

            public Gain(TribeBalancing balancing, IModifications modifications)
            {
                _balancing = balancing;
                Modifications = modifications;
                // Skip(1) drops the first value the modifications send, so construction publishes
                // nothing.
                modifications.OnChangedAsObservable().Skip(1).Subscribe(_ => _changed.OnNext(this));
            }

            public float Increase => BaseIncrease + TimeSinceLastRiotIncreaseOffset + Modifications.Sum();

            public float BaseIncrease => _balancing.InfluenceGainPerDay;

            public float TimeSinceLastRiotIncreaseOffset { get; private set; }

            public IModifications Modifications { get; }

            public void SetOffset(float offset)
            {
                TimeSinceLastRiotIncreaseOffset = offset;
                // Publishes even when the offset is unchanged.
                _changed.OnNext(this);
            }

            public IObservable<IInfluenceGain> OnChangedAsObservable() => _changed.StartWith(this);
        }
    }
}
