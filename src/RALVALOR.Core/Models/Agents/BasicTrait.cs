using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A trait of an agent's personality: a base value drawn when the agent is born, with its modifications, from
    /// <see cref="MinValue"/> to <see cref="MaxValue"/>.
    /// </summary>
    public class BasicTrait : IBasicTrait
    {
        public const int MinValue = 1;

        public const int MaxValue = 5;

        private readonly Subject<IBasicTrait> _changed = new();

        public BasicTrait()
        {
            Modifications.OnChangedAsObservable().Subscribe(_ => _changed.OnNext(this));
        }

        public int BaseValue { get; private set; } = MinValue;

        public int Value => Math.Clamp(BaseValue + (int)Modifications.Sum(), MinValue, MaxValue);

        public IModifications Modifications { get; } = new ModificationCollection();

        public void Set(int baseValue)
        {
            BaseValue = Math.Clamp(baseValue, MinValue, MaxValue);
            _changed.OnNext(this);
        }

        /// <summary>
        /// The trait now, then after each change.
        /// </summary>
        public IObservable<IBasicTrait> OnChangedAsObservable() => _changed.StartWith(this);
    }
}
