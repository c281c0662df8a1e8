using System;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// A value of the tribe from <see cref="MinValue"/> to <see cref="MaxValue"/> that the player raises or lowers
    /// one step at a time. A step costs <see cref="ChangeCosts"/> influence or, while
    /// <see cref="ChangeCostsAgentLoss"/>, <see cref="AgentLossCount"/> members (a tenth of the tribe), which only
    /// members that can safely leave can pay.
    /// </summary>
    public abstract class TribeScaleValue
    {
        public const int MinValue = -3;

        public const int MaxValue = 3;

        public const int BaseChangeCosts = 10;

        public const float AgentLossFraction = 0.1f;

        private readonly IAgentService _agentService;
        private readonly string _name;
        private bool _changeCostsAgentLoss;
        private bool _canBeIncremented;
        private bool _canBeDecremented;

        protected TribeScaleValue(IAgentService agentService, string name, IModifications valueModifications,
            IModifications cannotBecomeNegativeModifications, IModifications changeCostsModifications)
        {
            _agentService = agentService;
            _name = name;
            ValueModifications = valueModifications;
            CannotBecomeNegativeModifications = cannotBecomeNegativeModifications;
            ChangeCostsModifications = changeCostsModifications;
        }

        public int Value { get; private set; }

        public IModifications ValueModifications { get; }

        public IModifications CannotBecomeNegativeModifications { get; }

        public IModifications ChangeCostsModifications { get; }

        public float ChangeCosts => BaseChangeCosts;

        public int AgentLossCount => (int)Math.Ceiling(_agentService.AliveAgents.Count * AgentLossFraction);

        public bool ChangeCostsAgentLoss
        {
            get => _changeCostsAgentLoss;
            set
            {
                _changeCostsAgentLoss = value;
                Refresh();
            }
        }

        public bool CanBeIncremented => Value < MaxValue && CanPay;

        public bool CanBeDecremented => Value > MinValue && CanPay;

        protected Subject<Unit> Changed { get; } = new();

        private bool CanPay => !ChangeCostsAgentLoss || _agentService.SafeAgentsToDisappear.Count() >= AgentLossCount;

        public void Increment()
        {
            if (CanBeIncremented)
            {
                Value++;
                Changed.OnNext(Unit.Default);
            }
        }

        public void Decrement()
        {
            if (CanBeDecremented)
            {
                Value--;
                Changed.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// What the current value does.
        /// </summary>
        public string LocalizeEffect()
        {
            return new LocaKey(TableReferenceId.Tribe, $"{_name}.effect.{Value}").Localize();
        }

        /// <summary>
        /// Tells of a change of whether the value can be changed (the tribe's members change as it lives).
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
