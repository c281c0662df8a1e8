using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Models.Tribe.Stability;
using UniRx;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// Unrest that charges up from 0 to 100 while a tribe attribute (0 to 100) lies above its threshold and calms
    /// down while it lies below: every hour it changes by a tenth of the difference. The threshold is 50, ten more
    /// for each step of stability. When it is full it breaks out: the active members show the unrest's behaviour
    /// for <see cref="OutbreakDurationInTicks"/> ticks, then it starts again from 0.
    /// </summary>
    public abstract class TribeUnrest
    {
        public const float BaseThreshold = 50f;

        public const float ThresholdPerStability = 10f;

        public const int ChangeEveryNthRound = 20;

        public const int OutbreakDurationInTicks = 40;

        private readonly IAgentService _agentService;
        private readonly IStabilityService _stabilityService;
        private readonly BehaviourType _behaviourType;
        private readonly ChargingValue _value = new(0f, 100f, ChangeEveryNthRound);
        private readonly Subject<Unit> _outbreak = new();
        private int _outbreakTicksLeft;

        protected TribeUnrest(IAgentService agentService, IStabilityService stabilityService,
            BehaviourType behaviourType)
        {
            _agentService = agentService;
            _stabilityService = stabilityService;
            _behaviourType = behaviourType;
            _value.OnReachedMaxAsObservable().Subscribe(_ => BreakOut());
        }

        public IChargingValue Value => _value;

        public bool IsBreakingOut => _outbreakTicksLeft > 0;

        protected Subject<Unit> Changed { get; } = new();

        protected abstract float Cause { get; }

        public void DoTick()
        {
            if (IsBreakingOut)
            {
                if (--_outbreakTicksLeft == 0)
                {
                    CalmDown();
                }

                return;
            }

            float threshold = BaseThreshold + ThresholdPerStability * _stabilityService.Stability.Value;
            _value.Change = (Cause - threshold) / 10f;
            if (_value.DoTick())
            {
                Changed.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Each time the unrest breaks out.
        /// </summary>
        public IObservable<Unit> OnOutbreakAsObservable() => _outbreak;

        private void BreakOut()
        {
            _outbreakTicksLeft = OutbreakDurationInTicks;
            foreach (Agent agent in _agentService.ActiveAgents)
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
            foreach (Agent agent in _agentService.ActiveAgents)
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
