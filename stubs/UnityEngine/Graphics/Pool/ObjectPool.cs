// Stand-in for Unity (UnityEngine.Pool): real pooling, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public interface IObjectPool<T> where T : class
    {
        int CountInactive { get; }
        /// <summary>
        /// Only the plain Get is here, while Unity's pool also offers Get(out
        /// PooledObject&lt;T&gt;), which releases the element when disposed.
        /// </summary>
        T Get();
        void Release(T element);
        void Clear();
    }

    public class ObjectPool<T> : IObjectPool<T>, IDisposable where T : class
    {
        private readonly Stack<T> _inactive;
        private readonly Func<T> _createFunc;
        private readonly Action<T> _actionOnGet;
        private readonly Action<T> _actionOnRelease;
        private readonly Action<T> _actionOnDestroy;
        private readonly bool _collectionCheck;
        private readonly int _maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            if (maxSize <= 0)
            {
                throw new ArgumentException("Max Size must be greater than 0", nameof(maxSize));
            }
            _createFunc = createFunc ?? throw new ArgumentNullException(nameof(createFunc));
            _actionOnGet = actionOnGet;
            _actionOnRelease = actionOnRelease;
            _actionOnDestroy = actionOnDestroy;
            _collectionCheck = collectionCheck;
            _maxSize = maxSize;
            _inactive = new Stack<T>(defaultCapacity);
        }

        /// <summary>
        /// This is private here, while Unity's ObjectPool makes CountAll public and also offers
        /// CountActive.
        /// </summary>
        private int CountAll { get; set; }
        public int CountInactive => _inactive.Count;

        public T Get()
        {
            T element;
            if (_inactive.Count == 0)
            {
                element = _createFunc();
                CountAll++;
            }
            else
            {
                element = _inactive.Pop();
            }
            _actionOnGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            if (_collectionCheck && _inactive.Contains(element))
            {
                throw new InvalidOperationException(
                    "Trying to release an object that has already been released to the pool.");
            }
            _actionOnRelease?.Invoke(element);
            if (CountInactive < _maxSize)
            {
                _inactive.Push(element);
            }
            else
            {
                CountAll--;
                _actionOnDestroy?.Invoke(element);
            }
        }

        public void Clear()
        {
            foreach (T element in _inactive)
            {
                _actionOnDestroy?.Invoke(element);
            }
            _inactive.Clear();
            CountAll = 0;
        }

        public void Dispose() => Clear();
    }
}
