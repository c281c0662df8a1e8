/*
 * Runs the keep-apart order as a cycle driven by ticks: Available, then Active for 480 ticks, then
 * Cooldown for 960 ticks, then Available again. The private Order holds the status and the ticks
 * left, and every Set publishes it through a subject. Activation, tick transitions and loading
 * therefore notify observers the same way. The service counts down in DoTick, charges influence in
 * RemoveInfluenceAndActivate, and saves and restores the status and the ticks left through
 * GameData.
 */
using System;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.AgentBehaviour.StopAgentInteractions
{
    public class StopInteractionsService : IStopInteractionsService, ITimeDependent, IPersistentService
    {
        public const int ActiveDurationInTicks = 480;

        public const int CooldownDurationInTicks = 960;

        public const int Costs = 20;

        private readonly IResourceAccountService _resourceAccountService;
        private readonly Order _order;

        public StopInteractionsService(IResourceAccountService resourceAccountService)
        {
            _resourceAccountService = resourceAccountService;
            _order = new Order(resourceAccountService);
        }

        public IStopInteractions StopInteractions => _order;

        public void Activate(bool force)
        {
            // A forced call works from any state and restarts a running order at the full 480
            // ticks.
            if (force || _order.CanBeActivated)
            {
                _order.Set(StopInteractionsStatus.Active, ActiveDurationInTicks);
            }
        }

        public void RemoveInfluenceAndActivate()
        {
            // Influence is removed only when the order is available and affordable; Activate(true)
            // then skips checking a second time.
            if (_order.CanBeActivated)
            {
                _resourceAccountService.Center.Remove(ResourceType.Influence, Costs);
                Activate(true);
            }
        }

        public void DoTick(Tick tick)
        {
            // Available never counts down. Otherwise the count drops each tick, and the switch
            // happens on the tick it reaches 0. A state loaded with 0 ticks left goes to −1 and
            // switches on the next tick.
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
                // The order then waits at 0 ticks until it is activated.
                _order.Set(StopInteractionsStatus.Available, 0);
            }
        }

        public void WriteTo(GameData gameData)
        {
            gameData.tribe.stopInteractions = _order.Status;
            gameData.tribe.stopInteractionsTicksLeft = _order.TicksLeft;
        }

        public void ReadFrom(GameData gameData)
        {
            // Loading goes through Set, so observers receive the restored state.
            _order.Set(gameData.tribe.stopInteractions, gameData.tribe.stopInteractionsTicksLeft);
        }

        private class Order : IStopInteractions
        {
            private readonly IResourceAccountService _resourceAccountService;
            private readonly Subject<IStopInteractions> _changed = new();

            public Order(IResourceAccountService resourceAccountService)
            {
                _resourceAccountService = resourceAccountService;
            }

            public StopInteractionsStatus Status { get; private set; }

            public int TicksLeft { get; set; }

            /// <summary>
            /// Whether the order is available and the centre has the influence to pay it.
            /// </summary>
            public bool CanBeActivated => Status == StopInteractionsStatus.Available &&
                                          _resourceAccountService.Center.Has(ResourceType.Influence, Costs);

            public int InfluenceCosts => Costs;

            public float TotalActiveDuration => ActiveDurationInTicks;

            /// <summary>
            /// Outside the cooldown this reports 0, even though TicksLeft holds the remaining
            /// active ticks.
            /// </summary>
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
