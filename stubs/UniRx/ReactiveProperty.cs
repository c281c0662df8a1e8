// Stand-in for UniRx (UniRx.ReactiveProperty<T> and its typed forms): a value that pushes its changes, see README.md.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    // Subscribing pushes the current value at once; setting Value pushes only when it differs
    // (EqualityComparer<T>.Default); SetValueAndForceNotify always pushes; Dispose completes the observers.
    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        /// <summary>
        /// UniRx reads the comparer from a protected virtual EqualityComparer property that
        /// subclasses may override. Here it is a fixed static EqualityComparer&lt;T&gt;.Default for
        /// every subclass.
        /// </summary>
        private static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;

        private T _value;
        [NonSerialized] private IObserver<T>[] _observers = Array.Empty<IObserver<T>>();
        [NonSerialized] private bool _isDisposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
        }

        public T Value
        {
            get => _value;
            set
            {
                if (Comparer.Equals(_value, value)) return;
                _value = value;
                Notify(value);
            }
        }

        public bool HasValue => true;

        public void SetValueAndForceNotify(T value)
        {
            _value = value;
            Notify(value);
        }

        private void Notify(T value)
        {
            if (_isDisposed) return;
            foreach (IObserver<T> observer in _observers) observer.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));
            if (_isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            lock (this) _observers = Append(_observers, observer);
            observer.OnNext(_value);
            return Disposable.Create(() =>
            {
                lock (this) _observers = Without(_observers, observer);
            });
        }

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            IObserver<T>[] observers = _observers;
            _observers = Array.Empty<IObserver<T>>();
            foreach (IObserver<T> observer in observers) observer.OnCompleted();
        }

        public override string ToString() => _value == null ? "(null)" : _value.ToString();

        internal static IObserver<T>[] Append(IObserver<T>[] observers, IObserver<T> observer)
        {
            var result = new IObserver<T>[observers.Length + 1];
            Array.Copy(observers, result, observers.Length);
            result[observers.Length] = observer;
            return result;
        }

        internal static IObserver<T>[] Without(IObserver<T>[] observers, IObserver<T> observer)
        {
            int index = Array.IndexOf(observers, observer);
            if (index < 0) return observers;
            var result = new IObserver<T>[observers.Length - 1];
            Array.Copy(observers, 0, result, 0, index);
            Array.Copy(observers, index + 1, result, index, observers.Length - index - 1);
            return result;
        }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
        public StringReactiveProperty() { }
        public StringReactiveProperty(string initialValue) : base(initialValue) { }
    }
}
