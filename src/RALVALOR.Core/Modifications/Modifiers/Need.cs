using System;
using UniRx;

namespace RALVALOR.Core.Modifications.Modifiers
{
    public class Need : INeed
    {
        private readonly ReactiveProperty<float> _value;

        public Need(float value)
        {
            _value = new ReactiveProperty<float>(value);
        }

        public float Value => _value.Value;

        public bool Enabled { get; set; } = true;

        public IModifications NeedIncreaseModifications { get; } = new ModificationCollection();

        public IModifications NeedSatisfactionModifications { get; } = new ModificationCollection();

        public IBoolModifications IsFullySatisfiedModification { get; } = new BoolModifications();

        public void Set(float value)
        {
            _value.Value = value;
        }

        public IObservable<float> OnValueChangedAsObservable()
        {
            return _value;
        }
    }
}
