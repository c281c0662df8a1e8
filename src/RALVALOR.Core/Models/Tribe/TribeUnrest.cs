using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// Unrest that charges up from 0 to 100 while a tribe attribute (0 to 100) lies above its threshold and calms
    /// down while it lies below: every <see cref="ChangeEveryNthRound"/> ticks it changes by a tenth of the
    /// difference. The threshold is the balancing's, with more for each step of stability and its modifications.
    /// When it is full it breaks out: the active members show the unrest's behaviour for the balancing's outbreak
    /// duration, then it starts again from 0.
    /// </summary>
    public abstract class TribeUnrest
    {
        public const int ChangeEveryNthRound = 20;

        private readonly IAgentService _agentService;
        private readonly IStabilityService _stabilityService;
        private readonly TribeBalancing _balancing;
        private readonly BehaviourType _behaviourType;
        private readonly ChargingValue _value = new(0f, 100f, ChangeEveryNthRound);
        private readonly Subject<Unit> _outbreak = new();
        private int _outbreakTicksLeft;

        protected TribeUnrest(IAgentService agentService, IStabilityService stabilityService, TribeBalancing balancing,
            BehaviourType behaviourType, IModifications thresholdModifications)
        {
            _agentService = agentService;
            _stabilityService = stabilityService;
            _balancing = balancing;
            _behaviourType = behaviourType;
            ThresholdModifications = thresholdModifications;
            _value.OnReachedMaxAsObservable().Subscribe(_ => BreakOut());
        }

        public IChargingValue Value => _value;

        public ChargingValue ChargingValue => _value;

        public IModifications ThresholdModifications { get; }

        protected Subject<Unit> Changed { get; } = new();

        protected abstract float Cause { get; }

        public void DoTick()
        {
            if (_outbreakTicksLeft > 0)
            {
                if (--_outbreakTicksLeft == 0)
                {
                    CalmDown();
                }

                return;
            }

            float threshold = _balancing.UnrestThreshold +
                              _balancing.UnrestThresholdPerStability * _stabilityService.Stability.Value +
                              ThresholdModifications.Sum();
            _value.Change = Scale((Cause - threshold) / 10f);
            if (_value.DoTick())
            {
                Changed.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Each time the unrest breaks out.
        /// </summary>
        public IObservable<Unit> OnOutbreakAsObservable() => _outbreak;

        /// <summary>
        /// The change with what modifies it.
        /// </summary>
        protected virtual float Scale(float change) => change;

        private void BreakOut()
        {
            _outbreakTicksLeft = _balancing.UnrestOutbreakDurationInTicks;
            foreach (Agent agent in _agentService.ActiveAgentsSnapshot)
            {
                if (!agent.CurrentBehaviourCannotBeInterrupted)
                {
                    agent.ChangeBehaviourType(_behaviourType);
                }
            }

            Changed.OnNext(Unit.Default);
            _outbreak.OnNext(Unit.Default);
        }

        private void CalmDown()
        {
            foreach (Agent agent in _agentService.ActiveAgentsSnapshot)
            {
                if (agent.CurrentBehaviourType == _behaviourType)
                {
                    agent.ChangeBehaviourType(BehaviourType.Idle);
                }
            }

            _value.Reset();
            Changed.OnNext(Unit.Default);
        }
    }
}
