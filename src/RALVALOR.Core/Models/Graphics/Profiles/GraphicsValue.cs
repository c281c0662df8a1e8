using System;
using UniRx;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    /// <summary>
    /// A value of the effective profile: its present value once, or its later changes.
    /// </summary>
    public class GraphicsValue<T>
    {
        private readonly ReactiveProperty<T> _value;

        public GraphicsValue(T value)
        {
            _value = new ReactiveProperty<T>(value);
        }

        public T Value
        {
            get => _value.Value;
            set => _value.Value = value;
        }

        public IObservable<T> OnInitializedAsObservable()
        {
            return _value.First();
        }

        public IObservable<T> OnChangedAsObservable()
        {
            return _value.Skip(1);
        }

        /// <summary>
        /// The present value at once, then each change.
        /// </summary>
        public IObservable<T> AsObservable()
        {
            return _value;
        }
    }
}
