using System;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// A value of the tribe from <see cref="MinValue"/> to <see cref="MaxValue"/> (from 0 while it cannot become
    /// negative): the steps the player took plus its value modifications. The player raises or lowers it one step
    /// at a time; a step costs <see cref="ChangeCosts"/> influence of the centre or, while
    /// <see cref="ChangeCostsAgentLoss"/>, <see cref="AgentLossCount"/> members (a tenth of the tribe), which only
    /// members that can safely leave can pay. The intents pay, then take the step.
    /// </summary>
    public abstract class TribeScaleValue
    {
        public const int MinValue = -3;

        public const int MaxValue = 3;

        public const float AgentLossFraction = 0.1f;

        private readonly IAgentService _agentService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly TribeBalancing _balancing;
        private readonly LocaKey[] _effectLocaKeys;
        private bool _changeCostsAgentLoss;
        private bool _canBeIncremented;
        private bool _canBeDecremented;

        protected TribeScaleValue(IAgentService agentService, IResourceAccountService resourceAccountService,
            TribeBalancing balancing, LocaKey[] effectLocaKeys, IModifications valueModifications,
            IModifications cannotBecomeNegativeModifications, IModifications changeCostsModifications,
            IModifications changeCostsAgentLossModifications)
        {
            _agentService = agentService;
            _resourceAccountService = resourceAccountService;
            _balancing = balancing;
            _effectLocaKeys = effectLocaKeys;
            ValueModifications = valueModifications;
            CannotBecomeNegativeModifications = cannotBecomeNegativeModifications;
            ChangeCostsModifications = changeCostsModifications;
            ChangeCostsAgentLossModifications = changeCostsAgentLossModifications;
            new[] { valueModifications, cannotBecomeNegativeModifications, changeCostsModifications, changeCostsAgentLossModifications }
                .Select(modifications => modifications.OnChangedAsObservable().Skip(1)).Merge()
                .Subscribe(_ => Changed.OnNext(Unit.Default));
        }

        /// <summary>
        /// The steps the player took.
        /// </summary>
        public int BaseValue { get; set; }

        public int Value => Math.Clamp(BaseValue + (int)ValueModifications.Sum(), LowestValue, MaxValue);

        public IModifications ValueModifications { get; }

        public IModifications CannotBecomeNegativeModifications { get; }

        public IModifications ChangeCostsModifications { get; }

        /// <summary>
        /// While any is present, a step costs members.
        /// </summary>
        public IModifications ChangeCostsAgentLossModifications { get; }

        public float ChangeCosts => _balancing.ValueChangeCosts * (1f + ChangeCostsModifications.Sum());

        public int AgentLossCount => (int)Math.Ceiling(_agentService.AliveAgents.Count * AgentLossFraction);

        public bool ChangeCostsAgentLoss
        {
            get => _changeCostsAgentLoss || ChangeCostsAgentLossModifications.Any();
            set
            {
                _changeCostsAgentLoss = value;
                Refresh();
            }
        }

        public bool CanBeIncremented => Value < MaxValue && CanPay;

        public bool CanBeDecremented => Value > LowestValue && CanPay;

        protected Subject<Unit> Changed { get; } = new();

        private int LowestValue => CannotBecomeNegativeModifications.Any() ? 0 : MinValue;

        private bool CanPay => ChangeCostsAgentLoss
            ? _agentService.SafeAgentsToDisappear.Count() >= AgentLossCount
            : _resourceAccountService.Center.Has(ResourceType.Influence, ChangeCosts);

        public void Increment()
        {
            if (Value < MaxValue)
            {
                BaseValue = Value + 1 - (int)ValueModifications.Sum();
                Changed.OnNext(Unit.Default);
            }
        }

        public void Decrement()
        {
            if (Value > LowestValue)
            {
                BaseValue = Value - 1 - (int)ValueModifications.Sum();
                Changed.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// What the current value does.
        /// </summary>
        public string LocalizeEffect()
        {
            return _effectLocaKeys[Value - MinValue].Localize();
        }

        /// <summary>
        /// The keys of what each value of the named value does, from the lowest value up (made by the subclasses'
        /// static fields, so that the string checks know them).
        /// </summary>
        protected static LocaKey[] EffectLocaKeys(string name)
        {
            return Enumerable.Range(MinValue, MaxValue - MinValue + 1)
                .Select(value => new LocaKey(TableReferenceId.Tribe, $"{name}.effect.{value}")).ToArray();
        }

        /// <summary>
        /// Tells of a change of whether the value can be changed (the influence and the members change as the tribe
        /// lives).
        /// </summary>
        public void Refresh()
        {
            if (_canBeIncremented != CanBeIncremented || _canBeDecremented != CanBeDecremented)
            {
                _canBeIncremented = CanBeIncremented;
                _canBeDecremented = CanBeDecremented;
                Changed.OnNext(Unit.Default);
            }
        }
    }
}
