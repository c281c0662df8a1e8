using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Modifications.Modifiers;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A need of an agent, from <see cref="AttributeColorizeExtensions.MinNeed"/> (unmet) to
    /// <see cref="AttributeColorizeExtensions.MaxNeed"/> (fully met). A disabled need neither runs low nor counts.
    /// </summary>
    public class Need : INeed
    {
        private readonly ReactiveProperty<int> _value = new(AttributeColorizeExtensions.MaxNeed);
        private bool _enabled = true;

        public Need(NeedType type)
        {
            Type = type;
        }

        public NeedType Type { get; }

        public int Value => _value.Value;

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                _value.SetValueAndForceNotify(_value.Value);
            }
        }

        public bool IsFullySatisfied => Value >= AttributeColorizeExtensions.MaxNeed;

        public IModifications NeedIncreaseModifications { get; set; }

        public IModifications NeedSatisfactionModifications { get; set; }

        public IBoolModifications IsFullySatisfiedModification { get; set; }

        public void Set(int value)
        {
            _value.Value = Mathf.Clamp(value, AttributeColorizeExtensions.MinNeed, AttributeColorizeExtensions.MaxNeed);
        }

        /// <summary>
        /// The current value, then each change of it or of <see cref="Enabled"/>.
        /// </summary>
        public IObservable<int> OnValueChangedAsObservable() => _value;
    }
}
