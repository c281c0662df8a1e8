/*
 * Wraps a value that may be missing, with null counting as missing: Of, the implicit conversion
 * from T and the static helpers all give the shared Empty instance for null. Map, Filter, OrElse
 * and the If methods act on the value only when one is present, so callers need not check
 * IsPresent first.
 */
using System;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// A value that may be missing.
    /// </summary>
    public sealed class Optional<T>
    {
        public static readonly Optional<T> Empty = new(default, false);

        private readonly T _value;

        private Optional(T value, bool isPresent)
        {
            _value = value;
            IsPresent = isPresent;
        }

        public bool IsPresent { get; }

        public bool IsEmpty => !IsPresent;

        /// <summary>
        /// Reading Value of an empty optional throws; OrElse or IfPresent suit values that may be
        /// missing.
        /// </summary>
        public T Value => IsPresent ? _value : throw new InvalidOperationException($"No {typeof(T).Name} is present.");

        public void IfPresent(Action<T> action)
        {
            if (IsPresent)
            {
                action(_value);
            }
        }

        public Optional<TR> Map<TR>(Func<T, TR> mapper)
        {
            // Goes through Of, so a mapper that returns null gives Empty rather than a present
            // null.
            return IsPresent ? Optional<TR>.Of(mapper(_value)) : Optional<TR>.Empty;
        }

        /// <summary>
        /// The value if the predicate holds for it, else empty.
        /// </summary>
        public Optional<T> Filter(Func<T, bool> predicate)
        {
            return IsPresent && predicate(_value) ? this : Empty;
        }

        public T OrElse(T other)
        {
            return IsPresent ? _value : other;
        }

        public void IfPresentOrElse(Action<T> action, Action emptyAction)
        {
            if (IsPresent)
            {
                action(_value);
            }
            else
            {
                emptyAction();
            }
        }

        /// <summary>
        /// The value if there is one: null is empty.
        /// </summary>
        public static Optional<T> Of(T value)
        {
            // For a non-nullable value type T this test is never true, so Of(0) is present.
            return value == null ? Empty : new Optional<T>(value, true);
        }

        public static implicit operator Optional<T>(T value)
        {
            return Of(value);
        }

        public override string ToString()
        {
            return IsPresent ? $"Optional({_value})" : "Optional.Empty";
        }
    }

    /// <summary>
    /// These helpers let the compiler infer T from the argument.
    /// </summary>
    public static class Optional
    {
        public static Optional<T> Of<T>(T value)
        {
            return Optional<T>.Of(value);
        }

        public static Optional<T> Empty<T>()
        {
            return Optional<T>.Empty;
        }
    }
}
