/*
 * Builds its items from the source's current ones, then repeats each source change at the same
 * index: adds are inserted, replacements are selected anew, moves and removes are repeated, and a
 * reset clears. Readers and observers of the view see its own collection, not the source's, and
 * only its own changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// The items of a source collection, each turned into another by a selector, kept in step with the source.
    /// </summary>
    public class ReactiveCollectionView<TSource, T> : IReactiveCollectionView<T>
    {
        private readonly ReactiveCollection<T> _items = new();
        private readonly CompositeDisposable _subscriptions = new();

        public ReactiveCollectionView(IReadOnlyReactiveCollection<TSource> source, Func<TSource, T> selector)
        {
            foreach (TSource item in source)
            {
                _items.Add(selector(item));
            }

            // For a source [a, b] mapped to [A, B], adding c at index 1 inserts C there, giving
            // [A, C, B].
            source.ObserveAdd().Subscribe(add => _items.Insert(add.Index, selector(add.Value))).AddTo(_subscriptions);
            // Removed or replaced items are only dropped from the view; nothing here disposes
            // them.
            source.ObserveRemove().Subscribe(remove => _items.RemoveAt(remove.Index)).AddTo(_subscriptions);
            source.ObserveReplace().Subscribe(replace => _items[replace.Index] = selector(replace.NewValue)).AddTo(_subscriptions);
            source.ObserveMove().Subscribe(move => _items.Move(move.OldIndex, move.NewIndex)).AddTo(_subscriptions);
            // A reset of the source empties the view; nothing here fills it again.
            source.ObserveReset().Subscribe(_ => _items.Clear()).AddTo(_subscriptions);
        }

        public int Count => _items.Count;

        public T this[int index] => _items[index];

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => _items.ObserveAdd();

        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false) => _items.ObserveCountChanged(notifyCurrentCount);

        public IObservable<CollectionMoveEvent<T>> ObserveMove() => _items.ObserveMove();

        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => _items.ObserveRemove();

        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() => _items.ObserveReplace();

        public IObservable<Unit> ObserveReset() => _items.ObserveReset();

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            // The subscriptions end first, so no source change reaches the item collection once it
            // is disposed.
            _subscriptions.Dispose();
            _items.Dispose();
        }
    }
}
