/*
 * Runs the eclipse ritual's cycle. Start pays the influence cost and sets the ongoing countdown,
 * and Tick counts down first the ongoing time and then the cooldown. UpdateStatus derives the
 * status from those two counters and from the influence stored at the center. The status is
 * recomputed after each such change and whenever the center's influence changes, so Ready and
 * CanNotBeStartedNoInfluence follow the stock while the ritual is idle. Each recompute also pushes
 * the ritual to OnChangedAsObservable subscribers.
 */
using System;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Core.Models.EclipseRituals
{
    public class EclipseRitual : IEclipseRitual
    {
        private readonly EclipseRitualDefinition _definition;
        private readonly IResourceStorage _center;
        private readonly Subject<IEclipseRitual> _changed = new();
        private readonly ReactiveProperty<EclipseRitualStatus> _status = new();
        private int _ongoingTicksLeft;

        public EclipseRitual(EclipseRitualDefinition definition, IResourceStorage center)
        {
            _definition = definition;
            _center = center;
            center.OnChangedAsObservable(ResourceType.Influence).Subscribe(_ => UpdateStatus());
        }

        public EclipseRitualStatus Status => _status.Value;

        public bool CanStartRitual => Status == EclipseRitualStatus.Ready;

        public float CostsInInfluence => _definition.CostsInInfluence;

        public float CooldownLeftInTicks { get; private set; }

        /// <summary>
        /// Pays the influence from the tribe's account and starts the ritual.
        /// </summary>
        public void Start()
        {
            // Only a Ready ritual starts, so a call while it is ongoing, cooling down or short of
            // influence is ignored.
            if (!CanStartRitual)
            {
                return;
            }

            _center.Remove(ResourceType.Influence, CostsInInfluence);
            _ongoingTicksLeft = _definition.DurationInTicks;
            UpdateStatus();
        }

        public void Tick()
        {
            // The ongoing counter is decremented first, and the tick that brings it to zero starts
            // the cooldown. With a duration of 3, the cooldown starts on the third tick after
            // Start.
            if (_ongoingTicksLeft > 0 && --_ongoingTicksLeft == 0)
            {
                CooldownLeftInTicks = _definition.CooldownInTicks;
            }
            else if (_ongoingTicksLeft == 0 && CooldownLeftInTicks > 0)
            {
                CooldownLeftInTicks--;
            }
            else
            {
                // Ticks that change no counter, and mid-ritual ticks that leave the counter above
                // zero, skip the status recompute.
                return;
            }

            UpdateStatus();
        }

        public IObservable<IEclipseRitual> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IObservable<EclipseRitualStatus> OnRitualStatusChangedAsObservable()
        {
            // Skip(1) drops the ReactiveProperty's replay of the current value, so subscribers see
            // only later changes; setting the same status again emits nothing.
            return _status.Skip(1);
        }

        private void UpdateStatus()
        {
            // Ongoing takes precedence over Cooldown, which takes precedence over the influence
            // check; CanNotBeStartedNoCapacity is never produced here.
            _status.Value = _ongoingTicksLeft > 0 ? EclipseRitualStatus.Ongoing
                : CooldownLeftInTicks > 0 ? EclipseRitualStatus.Cooldown
                : _center.Has(ResourceType.Influence, CostsInInfluence) ? EclipseRitualStatus.Ready
                : EclipseRitualStatus.CanNotBeStartedNoInfluence;
            _changed.OnNext(this);
        }
    }
}
