using RALVALOR.Core.Util.Zenject;

namespace RALVALOR.Tests
{
    /// <summary>
    /// A lazily injected value that is there from the start.
    /// </summary>
    internal class Given<T> : ILazyInject<T>
    {
        /// <summary>
        /// Wraps a ready value for constructors that take an ILazyInject&lt;T&gt;, such as the
        /// building service handed to the tile service.
        /// </summary>
        public Given(T value) => Value = value;

        public T Value { get; }
    }
}
