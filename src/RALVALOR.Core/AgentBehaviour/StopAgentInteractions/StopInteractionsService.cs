using System;
using UniRx;

namespace RALVALOR.Core.AgentBehaviour.StopAgentInteractions
{
    public class StopInteractionsService : IStopInteractionsService
    {
        public const int ActiveDurationInTicks = 480;

        public const int CooldownDurationInTicks = 960;

        public const int Costs = 20;

        private readonly Order _order = new();

        public IStopInteractions StopInteractions => _order;

        public void Activate(bool force)
        {
            if (force || _order.CanBeActivated)
            {
                _order.Set(StopInteractionsStatus.Active, ActiveDurationInTicks);
            }
        }

        public void RemoveInfluenceAndActivate()
        {
            throw new NotImplementedException("waits for: paying influence from IResourceAccountService.Center (issue 12)");
        }

        public void DoTick()
        {
            if (_order.Status == StopInteractionsStatus.Available || --_order.TicksLeft > 0)
            {
                return;
            }

            if (_order.Status == StopInteractionsStatus.Active)
            {
                _order.Set(StopInteractionsStatus.Cooldown, CooldownDurationInTicks);
            }
            else
            {
                _order.Set(StopInteractionsStatus.Available, 0);
            }
        }

        private class Order : IStopInteractions
        {
            private readonly Subject<IStopInteractions> _changed = new();

            public StopInteractionsStatus Status { get; private set; }

            public int TicksLeft { get; set; }

            public bool CanBeActivated => Status == StopInteractionsStatus.Available;

            public int InfluenceCosts => Costs;

            public float TotalActiveDuration => ActiveDurationInTicks;

            public float CooldownLeftInTicks => Status == StopInteractionsStatus.Cooldown ? TicksLeft : 0f;

            public void Set(StopInteractionsStatus status, int ticks)
            {
                Status = status;
                TicksLeft = ticks;
                _changed.OnNext(this);
            }

            public IObservable<IStopInteractions> OnChangedAsObservable() => _changed.StartWith(this);
        }
    }
}
