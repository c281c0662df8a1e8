using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A trait of an agent's personality, a value from <see cref="MinValue"/> to <see cref="MaxValue"/> drawn when
    /// the agent is born.
    /// </summary>
    public class BasicTrait : IBasicTrait
    {
        public const int MinValue = 1;

        public const int MaxValue = 5;

        private readonly Subject<IBasicTrait> _changed = new();

        public BasicTrait(BasicTraitType type)
        {
            Type = type;
        }

        public BasicTraitType Type { get; }

        public int Value { get; private set; } = MinValue;

        public IModifications Modifications { get; set; }

        public void Set(int value)
        {
            Value = Math.Clamp(value, MinValue, MaxValue);
            _changed.OnNext(this);
        }

        /// <summary>
        /// The trait now, then after each change.
        /// </summary>
        public IObservable<IBasicTrait> OnChangedAsObservable() => _changed.StartWith(this);
    }
}
