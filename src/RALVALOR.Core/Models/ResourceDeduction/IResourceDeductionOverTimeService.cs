using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.ResourceDeduction
{
    public interface IResourceDeductionOverTimeService
    {
        ResourceDeductionOverTime Start(QuadrantId quadrantId, ResourceType type, ResourceDeductionReason reason,
            float deductionPerHour);

        void Stop(ResourceDeductionOverTime deduction);

        /// <summary>
        /// The deductions of the resource in the quadrant now, then after each tick and each change.
        /// </summary>
        IObservable<IList<IResourceDeductionOverTime>> OnChangedAsObservable(QuadrantId quadrantId, ResourceType type);
    }
}
