// Stand-in for UniRx (UniRx.ReactiveCollection<T>, its interfaces and events): a list that pushes its changes, see README.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using RxSubject = System.Reactive.Subjects.Subject<UniRx.Unit>;

namespace UniRx
{
    public readonly struct CollectionAddEvent<T> : IEquatable<CollectionAddEvent<T>>
    {
        public CollectionAddEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }
        public T Value { get; }

        public bool Equals(CollectionAddEvent<T> other) => Index == other.Index && EqualityComparer<T>.Default.Equals(Value, other.Value);
        public override bool Equals(object obj) => obj is CollectionAddEvent<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Index, Value);
        public override string ToString() => $"Index:{Index} Value:{Value}";
    }

    public readonly struct CollectionRemoveEvent<T> : IEquatable<CollectionRemoveEvent<T>>
    {
        public CollectionRemoveEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }
        public T Value { get; }

        public bool Equals(CollectionRemoveEvent<T> other) => Index == other.Index && EqualityComparer<T>.Default.Equals(Value, other.Value);
        public override bool Equals(object obj) => obj is CollectionRemoveEvent<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Index, Value);
        public override string ToString() => $"Index:{Index} Value:{Value}";
    }

    public readonly struct CollectionMoveEvent<T> : IEquatable<CollectionMoveEvent<T>>
    {
        public CollectionMoveEvent(int oldIndex, int newIndex, T value)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
            Value = value;
        }

        public int OldIndex { get; }
        public int NewIndex { get; }
        public T Value { get; }

        public bool Equals(CollectionMoveEvent<T> other) => OldIndex == other.OldIndex && NewIndex == other.NewIndex && EqualityComparer<T>.Default.Equals(Value, other.Value);
        public override bool Equals(object obj) => obj is CollectionMoveEvent<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(OldIndex, NewIndex, Value);
        public override string ToString() => $"OldIndex:{OldIndex} NewIndex:{NewIndex} Value:{Value}";
    }

    public readonly struct CollectionReplaceEvent<T> : IEquatable<CollectionReplaceEvent<T>>
    {
        public CollectionReplaceEvent(int index, T oldValue, T newValue)
        {
            Index = index;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public int Index { get; }
        public T OldValue { get; }
        public T NewValue { get; }

        public bool Equals(CollectionReplaceEvent<T> other) => Index == other.Index
            && EqualityComparer<T>.Default.Equals(OldValue, other.OldValue) && EqualityComparer<T>.Default.Equals(NewValue, other.NewValue);
        public override bool Equals(object obj) => obj is CollectionReplaceEvent<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Index, OldValue, NewValue);
        public override string ToString() => $"Index:{Index} OldValue:{OldValue} NewValue:{NewValue}";
    }

    public interface IReadOnlyReactiveCollection<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false);
        IObservable<CollectionMoveEvent<T>> ObserveMove();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<CollectionReplaceEvent<T>> ObserveReplace();
        IObservable<Unit> ObserveReset();
    }

    public interface IReactiveCollection<T> : IList<T>, IReadOnlyReactiveCollection<T>
    {
        new int Count { get; }
        new T this[int index] { get; set; }
        void Move(int oldIndex, int newIndex);
    }

    // Add/Insert push ObserveAdd, Remove/RemoveAt ObserveRemove, the indexer ObserveReplace, Move ObserveMove,
    // Clear ObserveReset; every count change pushes ObserveCountChanged. Dispose completes all of them.
    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IReactiveCollection<T>, IDisposable
    {
        [NonSerialized] private System.Reactive.Subjects.Subject<CollectionAddEvent<T>> _add;
        [NonSerialized] private System.Reactive.Subjects.Subject<CollectionRemoveEvent<T>> _remove;
        [NonSerialized] private System.Reactive.Subjects.Subject<CollectionReplaceEvent<T>> _replace;
        [NonSerialized] private System.Reactive.Subjects.Subject<CollectionMoveEvent<T>> _move;
        [NonSerialized] private RxSubject _reset;
        [NonSerialized] private System.Reactive.Subjects.Subject<int> _countChanged;
        [NonSerialized] private bool _isDisposed;

        public ReactiveCollection() { }

        public ReactiveCollection(IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            foreach (T item in collection) Items.Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _add?.OnNext(new CollectionAddEvent<T>(index, item));
            _countChanged?.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            T oldItem = this[index];
            base.RemoveItem(index);
            _remove?.OnNext(new CollectionRemoveEvent<T>(index, oldItem));
            _countChanged?.OnNext(Count);
        }

        protected override void SetItem(int index, T item)
        {
            T oldItem = this[index];
            base.SetItem(index, item);
            _replace?.OnNext(new CollectionReplaceEvent<T>(index, oldItem, item));
        }

        protected override void ClearItems()
        {
            int beforeCount = Count;
            base.ClearItems();
            _reset?.OnNext(Unit.Default);
            if (beforeCount > 0) _countChanged?.OnNext(Count);
        }

        /// <summary>
        /// UniRx sends Move through a protected virtual MoveItem that subclasses can override. Here
        /// the move is done inline, so there is no such hook. As in UniRx, no count change is
        /// pushed, since the count stays the same.
        /// </summary>
        public void Move(int oldIndex, int newIndex)
        {
            T item = this[oldIndex];
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, item);
            _move?.OnNext(new CollectionMoveEvent<T>(oldIndex, newIndex, item));
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => Observe(ref _add);
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => Observe(ref _remove);
        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() => Observe(ref _replace);
        public IObservable<CollectionMoveEvent<T>> ObserveMove() => Observe(ref _move);
        public IObservable<Unit> ObserveReset() => Observe(ref _reset);

        /// <summary>
        /// The starting count is read when this method is called, not at each subscription as in
        /// UniRx, which reads Count lazily. For example, keep the returned observable, add two
        /// items to an empty collection, then subscribe: the first value pushed is still 0, not 2.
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
            EventSubjects.Complete(ref _move);
            EventSubjects.Complete(ref _reset);
            EventSubjects.Complete(ref _countChanged);
        }
    }
}
