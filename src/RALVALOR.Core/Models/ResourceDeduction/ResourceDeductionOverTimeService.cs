using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.ResourceDeduction
{
    /// <summary>
    /// The losses of resources over time: none is started in the run, so each quadrant's list is empty, told again
    /// after each tick.
    /// </summary>
    public class ResourceDeductionOverTimeService : IResourceDeductionOverTimeService, ITimeDependent
    {
        private readonly Subject<Unit> _changed = new();

        public void DoTick(Tick tick)
        {
            _changed.OnNext(Unit.Default);
        }

        public IObservable<IList<IResourceDeductionOverTime>> OnChangedAsObservable(QuadrantId quadrantId,
            ResourceType type)
        {
            return _changed.StartWith(Unit.Default).Select(_ => (IList<IResourceDeductionOverTime>)new List<IResourceDeductionOverTime>());
        }
    }
}
