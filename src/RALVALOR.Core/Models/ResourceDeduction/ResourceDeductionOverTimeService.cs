/*
 * Keeps the running deductions in one list guarded by a lock: Start and Stop add and remove
 * entries, and DoTick hands each entry the account that the account service returns for its
 * quadrant. Every Start, Stop and tick pushes a signal after the lock is released.
 * OnChangedAsObservable turns each signal into a fresh filtered list for one quadrant and resource
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.ResourceDeduction
{
    /// <summary>
    /// The losses of resources over time (fires burning wood, locusts eating food): each started deduction takes its
    /// share from its quadrant's account every tick until it is stopped.
    /// </summary>
    public class ResourceDeductionOverTimeService : IResourceDeductionOverTimeService, ITimeDependent
    {
        private readonly IResourceAccountService _resourceAccountService;
        private readonly List<ResourceDeductionOverTime> _deductions = new();
        private readonly Subject<Unit> _changed = new();

        public ResourceDeductionOverTimeService(IResourceAccountService resourceAccountService)
        {
            _resourceAccountService = resourceAccountService;
        }

        public ResourceDeductionOverTime Start(QuadrantId quadrantId, ResourceType type,
            ResourceDeductionReason reason, float deductionPerHour)
        {
            var deduction = new ResourceDeductionOverTime(quadrantId, type, reason, deductionPerHour);
            lock (_deductions)
            {
                _deductions.Add(deduction);
            }

            _changed.OnNext(Unit.Default);
            return deduction;
        }

        public void Stop(ResourceDeductionOverTime deduction)
        {
            lock (_deductions)
            {
                // A deduction that is not in the list leaves it unchanged, yet the change signal
                // below still fires.
                _deductions.Remove(deduction);
            }

            _changed.OnNext(Unit.Default);
        }

        /// <summary>
        /// Every deduction takes its share of the tick.
        /// </summary>
        public void DoTick(Tick tick)
        {
            lock (_deductions)
            {
                // Holding the lock for the whole loop keeps Start and Stop on other threads from
                // changing the list while it is enumerated.
                foreach (ResourceDeductionOverTime deduction in _deductions)
                {
                    deduction.Deduct(_resourceAccountService.GetAccount(deduction.QuadrantId));
                }
            }

            // Signals even when no deduction is running, so subscribers refresh once per tick.
            _changed.OnNext(Unit.Default);
        }

        public IObservable<IList<IResourceDeductionOverTime>> OnChangedAsObservable(QuadrantId quadrantId,
            ResourceType type)
        {
            // StartWith gives a new subscriber the current list at once, and each list is built
            // under the lock as a separate copy. An alias such as Berries equals Food, so it
            // matches Food deductions.
            return _changed.StartWith(Unit.Default).Select(_ =>
            {
                lock (_deductions)
                {
                    return (IList<IResourceDeductionOverTime>)_deductions
                        .Where(deduction => deduction.QuadrantId == quadrantId && deduction.Type == type)
                        .ToList<IResourceDeductionOverTime>();
                }
            });
        }
    }
}
