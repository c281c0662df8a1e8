using System;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Acts
{
    /// <summary>
    /// The run goes through the balancing's acts by day: the current act is the last one that has started.
    /// </summary>
    public class ActService : IActService
    {
        private readonly Balancing _balancing;
        private readonly ReactiveProperty<Act> _currentAct = new();

        public ActService(Balancing balancing, ITickService tickService)
        {
            _balancing = balancing;
            tickService.Tick.OnDayChangedAsObservable().Subscribe(UpdateCurrentAct);
        }

        public IObservable<Act> OnCurrentActAsObservable() => _currentAct;

        private void UpdateCurrentAct(int day)
        {
            ActDefinition definition = _balancing.Acts.LastOrDefault(act => act.StartDay <= day);
            if (definition != null && definition != _currentAct.Value?.Definition)
            {
                _currentAct.Value = new Act(definition);
            }
        }
    }
}
