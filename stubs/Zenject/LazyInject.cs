// Stand-in for Zenject (Zenject.LazyInject<T>): a dependency resolved on first use of Value, see README.md.
namespace Zenject
{
    /// <summary>Inject a LazyInject&lt;T&gt; to resolve T only when Value is first read (breaks constructor cycles).</summary>
    public class LazyInject<T>
    {
        private readonly InjectContext _context;
        private bool _hasValue;
        private T _value;

        internal LazyInject(InjectContext context)
        {
            _context = context;
        }

        public T Value
        {
            get
            {
                if (!_hasValue)
                {
                    _value = _context.Container.TryResolve(_context, out object value) ? (T)value : default;
                    _hasValue = true;
                }
                return _value;
            }
        }
    }
}
