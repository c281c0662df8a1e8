using System;
using RALVALOR.Core.Modifications;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// How frightened an agent is, from 0 to 100; it changes by <see cref="Change"/> each tick.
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

        /// <summary>
        /// The change per tick, set by what frightens or calms the agent.
        /// </summary>
        public float Change { get; set; }

        public IModifications Modifications { get; set; }

        public IModifications FearGainModifications { get; set; }

        public void Initialize(float baseValue)
        {
            BaseValue = baseValue;
            _value.Value = baseValue;
        }

        public void Add(float amount)
        {
            _value.Value = Mathf.Clamp(Value + amount, 0f, MaxValue);
        }

        public void DoTick()
        {
            _value.Value = Mathf.Clamp(Value + Change, 0f, MaxValue);
        }

        /// <summary>
        /// The current value, then each new one.
        /// </summary>
        public IObservable<float> OnValueChangedAsObservable() => _value;
    }
}
