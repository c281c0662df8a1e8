using System;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// How discontented an agent is, from 0 to 100: the sum of what its unmet needs bring.
    /// </summary>
    public class AgentDiscontent
    {
        private readonly ReactiveProperty<float> _value = new(0f);

        public float Value => _value.Value;

        public IModifications Modifications { get; set; }

        public void Update(AgentNeeds needs)
        {
            int enabledNeeds = needs.EnabledNeeds;
            _value.Value = needs.GetEnabledNeeds().Sum(need => need.Value.NeedToDiscontentFraction(enabledNeeds));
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
