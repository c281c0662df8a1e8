using System;
using UniRx;

namespace RALVALOR.Core.Modifications.Modifiers
{
    public class Need : INeed
    {
        private readonly ReactiveProperty<int> _value;

        public Need(int value)
        {
            _value = new ReactiveProperty<int>(value);
        }

        public int Value => _value.Value;

        public bool Enabled { get; set; } = true;

        public IModifications NeedIncreaseModifications { get; } = new ModificationCollection();

        public IModifications NeedSatisfactionModifications { get; } = new ModificationCollection();

        public IBoolModifications IsFullySatisfiedModification { get; } = new BoolModifications();

        public void Set(int value)
        {
            _value.Value = value;
        }

        public IObservable<int> OnValueChangedAsObservable()
        {
            return _value;
        }
    }
}
