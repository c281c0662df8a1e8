using System;
using RALVALOR.Core.Modifications;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// How frightened an agent is, from 0 to 100; it changes by <see cref="Change"/> each tick. Calming down, it
    /// falls no lower than its resting value: the base value with its modifications.
    /// </summary>
    public class AgentFear
    {
        public const float MaxValue = 100f;

        private readonly ReactiveProperty<float> _value = new(0f);

        public float Value => _value.Value;

        /// <summary>
        /// The fear the agent starts with and that it has when nothing frightens it.
        /// </summary>
        public float BaseValue { get; private set; }

        public float RestingValue => Mathf.Clamp(BaseValue + Modifications.Sum(), 0f, MaxValue);

        /// <summary>
        /// The change per tick, set by what frightens or calms the agent.
        /// </summary>
        public float Change { get; set; }

        public IModifications Modifications { get; } = new ModificationCollection();

        /// <summary>
        /// How much more a gain of fear frightens the agent (a fraction of the gain).
        /// </summary>
        public IModifications FearGainModifications { get; } = new ModificationCollection();

        public void Initialize(float baseValue, float value)
        {
            BaseValue = baseValue;
            _value.Value = value;
        }

        public void Add(float amount)
        {
            _value.Value = Mathf.Clamp(Value + amount, 0f, MaxValue);
        }

        public void DoTick()
        {
            float value = Change > 0f ? Value + Change * (1f + FearGainModifications.Sum()) : Mathf.Max(Value + Change, RestingValue);
            Set(value);
        }

        /// <summary>
        /// The current value, then each new one.
        /// </summary>
        public IObservable<float> OnValueChangedAsObservable() => _value;

        private void Set(float value)
        {
            _value.Value = Mathf.Clamp(value, 0f, MaxValue);
        }
    }
}
