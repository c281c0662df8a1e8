/*
 * A float that starts at its minimum and moves by Change once every ChangeEveryNthRound ticks,
 * clamped to its bounds, and reports each time it climbs into the maximum. DoTick counts the
 * ticks, SetValueToMax fills it at once, and Reset and Restore put it back. Change starts at 0, so
 * the value stays put until someone sets it.
 */
using System;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.ChangingValue
{
    public class ChargingValue : IChargingValue
    {
        private readonly Subject<Unit> _reachedMax = new();
        /// <summary>
        /// Ticks since the last change; set back to 0 on each change.
        /// </summary>
        private int _ticks;

        public ChargingValue(float minValue, float maxValue, int changeEveryNthRound)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Value = minValue;
            ChangeEveryNthRound = changeEveryNthRound;
        }

        public float Value { get; private set; }

        public float MinValue { get; }

        public float MaxValue { get; }

        public float Change { get; set; }

        public int ChangeEveryNthRound { get; }

        public bool IsAtMax => Value >= MaxValue;

        /// <summary>
        /// A tick passes: every nth one the value changes by <see cref="Change"/>, within its bounds.
        /// </summary>
        /// <returns>Whether the value changed.</returns>
        public bool DoTick()
        {
            // Pre-increment: with ChangeEveryNthRound 3 the value changes on the 3rd, 6th, 9th
            // tick; with 1 or less it changes on every tick.
            if (++_ticks < ChangeEveryNthRound)
            {
                return false;
            }

            _ticks = 0;
            float previous = Value;
            Value = Mathf.Clamp(Value + Change, MinValue, MaxValue);
            // Fires only when crossing into the maximum, so a full value that stays full does not
            // fire again; falling and climbing back fires once more.
            if (Value >= MaxValue && previous < MaxValue)
            {
                _reachedMax.OnNext(Unit.Default);
            }

            // A clamp at a bound, e.g. already full with a positive Change, counts as no change.
            return !Mathf.Approximately(previous, Value);
        }

        public void SetValueToMax(bool informModifiers)
        {
            // With informModifiers the event fires even when the value was already full.
            Value = MaxValue;
            if (informModifiers)
            {
                _reachedMax.OnNext(Unit.Default);
            }
        }

        public void Reset()
        {
            // The tick count is left as it is, so the next change can come sooner than a full
            // interval after a reset.
            Value = MinValue;
        }

        /// <summary>
        /// Takes over a saved value.
        /// </summary>
        public void Restore(float value)
        {
            Value = Mathf.Clamp(value, MinValue, MaxValue);
        }

        /// <summary>
        /// Each time the value fills up.
        /// </summary>
        public IObservable<Unit> OnReachedMaxAsObservable() => _reachedMax;
    }
}
