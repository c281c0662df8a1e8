using System;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// A reactive collection that follows another one; disposing it stops the following.
    /// </summary>
    public interface IReactiveCollectionView<T> : IReadOnlyReactiveCollection<T>, IDisposable
    {
    }
}
