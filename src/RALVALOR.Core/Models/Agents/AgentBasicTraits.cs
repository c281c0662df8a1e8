using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The personality of an agent, one trait of each <see cref="BasicTraitType"/>. A disabled personality is shown
    /// as such instead of its traits.
    /// </summary>
    public class AgentBasicTraits
    {
        private readonly IReadOnlyDictionary<BasicTraitType, BasicTrait> _traits =
            Enums.GetValues<BasicTraitType>().ToDictionary(type => type, _ => new BasicTrait());

        private readonly ReactiveProperty<bool> _isDisabled = new(false);

        public IEnumerable<BasicTrait> All => _traits.Values;

        public bool IsDisabled
        {
            get => _isDisabled.Value;
            set => _isDisabled.Value = value;
        }

        public BasicTrait ByType(BasicTraitType type)
        {
            return _traits[type];
        }

        /// <summary>
        /// Now, then at each change of a trait or of <see cref="IsDisabled"/>.
        /// </summary>
        public IObservable<Unit> OnAnyChangedAsObservable()
        {
            return _traits.Values.Select(trait => trait.OnChangedAsObservable().Skip(1).AsUnitObservable())
                .Append(_isDisabled.Skip(1).AsUnitObservable()).Merge().StartWith(Unit.Default);
        }
    }
}
