/*
 * Holds disposables by index, so that Insert and DisposeAt can mirror adds and removes at the same
 * positions of a bound collection. Dispose ends them all in order and empties the list, which can
 * then be filled again.
 */
using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// An ordered list of disposables, kept in step with the items of a bound collection.
    /// </summary>
    public class Disposables : IDisposable
    {
        private readonly List<IDisposable> _disposables = new();

        public void Add(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        public void Insert(int index, IDisposable disposable)
        {
            _disposables.Insert(index, disposable);
        }

        public void DisposeAt(int index)
        {
            IDisposable disposable = _disposables[index];
            // The entry is taken out before it is disposed, so it is gone even if its Dispose
            // throws.
            _disposables.RemoveAt(index);
            disposable.Dispose();
        }

        public void Dispose()
        {
            foreach (IDisposable disposable in _disposables)
            {
                disposable.Dispose();
            }

            _disposables.Clear();
        }
    }
}
