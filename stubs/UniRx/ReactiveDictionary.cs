// Stand-in for UniRx (UniRx.ReactiveDictionary<TKey,TValue>, its interfaces and events): a dictionary that pushes its changes, see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's dictionary event structs, these three do not implement IEquatable or override
    /// Equals and GetHashCode, so comparisons fall back to ValueType's field-by-field defaults.
    /// </summary>
    public readonly struct DictionaryAddEvent<TKey, TValue>
    {
        public DictionaryAddEvent(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }
        public TValue Value { get; }

        public override string ToString() => $"Key:{Key} Value:{Value}";
    }

    public readonly struct DictionaryRemoveEvent<TKey, TValue>
    {
        public DictionaryRemoveEvent(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }
        public TValue Value { get; }

        public override string ToString() => $"Key:{Key} Value:{Value}";
    }

    public readonly struct DictionaryReplaceEvent<TKey, TValue>
    {
        public DictionaryReplaceEvent(TKey key, TValue oldValue, TValue newValue)
        {
            Key = key;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public TKey Key { get; }
        public TValue OldValue { get; }
        public TValue NewValue { get; }

        public override string ToString() => $"Key:{Key} OldValue:{OldValue} NewValue:{NewValue}";
    }

    public interface IReadOnlyReactiveDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        int Count { get; }
        TValue this[TKey index] { get; }
        bool ContainsKey(TKey key);
        bool TryGetValue(TKey key, out TValue value);
        IObservable<DictionaryAddEvent<TKey, TValue>> ObserveAdd();
        IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false);
        IObservable<DictionaryRemoveEvent<TKey, TValue>> ObserveRemove();
        IObservable<DictionaryReplaceEvent<TKey, TValue>> ObserveReplace();
        IObservable<Unit> ObserveReset();
    }

    public interface IReactiveDictionary<TKey, TValue> : IReadOnlyReactiveDictionary<TKey, TValue>, IDictionary<TKey, TValue>
    {
    }

    // Add pushes ObserveAdd, Remove ObserveRemove, setting an existing key ObserveReplace (a new key: ObserveAdd),
    // Clear ObserveReset; count changes push ObserveCountChanged. Dispose completes all of them.
    [Serializable]
    public class ReactiveDictionary<TKey, TValue> : IReactiveDictionary<TKey, TValue>, IDisposable
    {
        private readonly Dictionary<TKey, TValue> _inner;
        [NonSerialized] private System.Reactive.Subjects.Subject<DictionaryAddEvent<TKey, TValue>> _add;
        [NonSerialized] private System.Reactive.Subjects.Subject<DictionaryRemoveEvent<TKey, TValue>> _remove;
        [NonSerialized] private System.Reactive.Subjects.Subject<DictionaryReplaceEvent<TKey, TValue>> _replace;
        [NonSerialized] private System.Reactive.Subjects.Subject<Unit> _reset;
        [NonSerialized] private System.Reactive.Subjects.Subject<int> _countChanged;
        [NonSerialized] private bool _isDisposed;

        public ReactiveDictionary()
        {
            _inner = new Dictionary<TKey, TValue>();
        }

        public ReactiveDictionary(Dictionary<TKey, TValue> innerDictionary)
        {
            _inner = innerDictionary ?? throw new ArgumentNullException(nameof(innerDictionary));
        }

        public TValue this[TKey key]
        {
            get => _inner[key];
            set
            {
                if (_inner.TryGetValue(key, out TValue oldValue))
                {
                    _inner[key] = value;
                    _replace?.OnNext(new DictionaryReplaceEvent<TKey, TValue>(key, oldValue, value));
                }
                else
                {
                    _inner[key] = value;
                    _add?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
                    _countChanged?.OnNext(Count);
                }
            }
        }

        public int Count => _inner.Count;
        public Dictionary<TKey, TValue>.KeyCollection Keys => _inner.Keys;
        public Dictionary<TKey, TValue>.ValueCollection Values => _inner.Values;

        public void Add(TKey key, TValue value)
        {
            _inner.Add(key, value);
            _add?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
            _countChanged?.OnNext(Count);
        }

        public bool Remove(TKey key)
        {
            if (!_inner.Remove(key, out TValue oldValue)) return false;
            _remove?.OnNext(new DictionaryRemoveEvent<TKey, TValue>(key, oldValue));
            _countChanged?.OnNext(Count);
            return true;
        }

        public void Clear()
        {
            int beforeCount = Count;
            _inner.Clear();
            _reset?.OnNext(Unit.Default);
            if (beforeCount > 0) _countChanged?.OnNext(Count);
        }

        public bool ContainsKey(TKey key) => _inner.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _inner.TryGetValue(key, out value);
        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => _inner.GetEnumerator();

        public IObservable<DictionaryAddEvent<TKey, TValue>> ObserveAdd() => Observe(ref _add);
        public IObservable<DictionaryRemoveEvent<TKey, TValue>> ObserveRemove() => Observe(ref _remove);
        public IObservable<DictionaryReplaceEvent<TKey, TValue>> ObserveReplace() => Observe(ref _replace);
        public IObservable<Unit> ObserveReset() => Observe(ref _reset);

        /// <summary>
        /// The starting count is taken when this method is called, not lazily at each subscription
        /// as UniRx does. A subscriber that attaches later to the same returned observable first
        /// gets that earlier count.
        /// </summary>
        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
        {
            IObservable<int> changes = Observe(ref _countChanged);
            return notifyCurrentCount ? changes.StartWith(Count) : changes;
        }

        private IObservable<TEvent> Observe<TEvent>(ref System.Reactive.Subjects.Subject<TEvent> subject) =>
            EventSubjects.Observe(ref subject, _isDisposed);

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            EventSubjects.Complete(ref _add);
            EventSubjects.Complete(ref _remove);
            EventSubjects.Complete(ref _replace);
            EventSubjects.Complete(ref _reset);
            EventSubjects.Complete(ref _countChanged);
        }

        // The collection interfaces, handed on to the inner dictionary (changes go through the methods above).
        ICollection<TKey> IDictionary<TKey, TValue>.Keys => _inner.Keys;
        ICollection<TValue> IDictionary<TKey, TValue>.Values => _inner.Values;
        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly => false;
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_inner).Contains(item);
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_inner).CopyTo(array, arrayIndex);

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            if (!((ICollection<KeyValuePair<TKey, TValue>>)_inner).Contains(item)) return false;
            return Remove(item.Key);
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => _inner.GetEnumerator();
        /// <summary>
        /// Only the generic collection interfaces are implemented here. UniRx's class also
        /// implements the non-generic IDictionary and ICollection, so casts to those fail on this
        /// stub.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => _inner.GetEnumerator();
    }
}
