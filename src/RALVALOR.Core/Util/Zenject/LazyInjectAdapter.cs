/*
 * Wraps Zenject's LazyInject so that services depend on ILazyInject instead; Value resolves the
 * dependency through Zenject when first read.
 */
using Zenject;

namespace RALVALOR.Core.Util.Zenject
{
    /// <summary>
    /// Zenject's lazy injection behind <see cref="ILazyInject{T}"/>.
    /// </summary>
    public class LazyInjectAdapter<T> : ILazyInject<T>
    {
        private readonly LazyInject<T> _lazyInject;

        public LazyInjectAdapter(LazyInject<T> lazyInject)
        {
            _lazyInject = lazyInject;
        }

        public T Value => _lazyInject.Value;
    }
}
