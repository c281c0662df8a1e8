using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.InnerConflict
{
    public interface IInnerConflictService
    {
        IEnumerable<IInnerConflict> InnerConflicts { get; }

        /// <summary>
        /// Whether any conflict has one of the statuses now, then at each change of that.
        /// </summary>
        IObservable<bool> OnAnyInnerConflictStatusHasStatusAsObservable(params InnerConflictStatus[] statuses);
    }
}
