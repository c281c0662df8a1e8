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
        private float _fraction;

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

        /// <summary>
        /// How much faster the need runs low (a fraction of the normal pace).
        /// </summary>
        public IModifications NeedIncreaseModifications { get; } = new ModificationCollection();

        /// <summary>
        /// How much faster the need is met (a fraction of the normal pace).
        /// </summary>
        public IModifications NeedSatisfactionModifications { get; } = new ModificationCollection();

        /// <summary>
        /// While it is on, the need stays fully met.
        /// </summary>
        public IBoolModifications IsFullySatisfiedModification { get; } = new BoolModifications();

        public void Set(int value)
        {
            _fraction = 0f;
            _value.Value = Mathf.Clamp(value, AttributeColorizeExtensions.MinNeed, AttributeColorizeExtensions.MaxNeed);
        }

        /// <summary>
        /// Changes the need by a part of a step; the parts add up until they make whole steps.
        /// </summary>
        public void Change(float steps)
        {
            float total = _fraction + steps;
            int whole = (int)total;
            if (whole != 0)
            {
                Set(Value + whole);
            }

            _fraction = total - whole;
        }

        /// <summary>
        /// The current value, then each change of it or of <see cref="Enabled"/>.
        /// </summary>
        public IObservable<int> OnValueChangedAsObservable() => _value;
    }
}
