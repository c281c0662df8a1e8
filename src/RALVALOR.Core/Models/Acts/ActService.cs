using System;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Acts
{
    /// <summary>
    /// The run goes through the balancing's acts by day: the current act is the last one that has started. An act
    /// brings its perks to the tribe with the first tick of its start day (a restored run has them already).
    /// </summary>
    public class ActService : IActService, ITimeDependent
    {
        private readonly Balancing _balancing;
        private readonly IPerkService _perkService;
        private readonly ReactiveProperty<Act> _currentAct = new();

        public ActService(Balancing balancing, ITickService tickService, IPerkService perkService)
        {
            _balancing = balancing;
            _perkService = perkService;
            tickService.Tick.OnDayChangedAsObservable().Subscribe(UpdateCurrentAct);
        }

        public IObservable<Act> OnCurrentActAsObservable() => _currentAct;

        public ActId? ActUnlocking(BuildingType type) =>
            _balancing.Acts.FirstOrDefault(act => act.UnlockedBuildings.Contains(type))?.Id;

        public void DoTick(Tick tick)
        {
            if (!tick.IsEndOfDay && tick.Round != 1)
            {
                return;
            }

            foreach (PerkType perk in _balancing.Acts.Where(act => act.StartDay == tick.Days).SelectMany(act => act.Perks))
            {
                _perkService.Add(perk);
            }
        }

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
