using System;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Modifications;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// How discontented an agent is, from 0 to 100: the sum of what its unmet needs bring and of its modifications.
    /// </summary>
    public class AgentDiscontent
    {
        private readonly ReactiveProperty<float> _value = new(0f);

        public float Value => _value.Value;

        public IModifications Modifications { get; } = new ModificationCollection();

        public void Update(AgentNeeds needs)
        {
            int enabledNeeds = needs.EnabledNeeds;
            float fromNeeds = needs.GetEnabledNeeds().Sum(need => need.Value.NeedToDiscontentFraction(enabledNeeds));
            _value.Value = Mathf.Clamp(fromNeeds + Modifications.Sum(), 0f, 100f);
        }

        /// <summary>
        /// A change from outside the needs (a journey event); the next change of a need sets the value anew.
        /// </summary>
        public void Add(float amount)
        {
            _value.Value = Math.Clamp(Value + amount, 0f, 100f);
        }

        /// <summary>
        /// The current value, then each new one.
        /// </summary>
        public IObservable<float> OnValueChangedAsObservable() => _value;
    }
}
