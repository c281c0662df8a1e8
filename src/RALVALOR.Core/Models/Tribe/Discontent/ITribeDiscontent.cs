using System;
using System.Collections.Generic;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.Discontent
{
    /// <summary>
    /// How discontented the tribe is, from 0 to 100: the average discontent of its active members, with the
    /// average of each of their needs.
    /// </summary>
    public interface ITribeDiscontent
    {
        float Discontent { get; }

        int EnabledNeeds { get; }

        IEnumerable<NeedType> GetEnabledNeeds();

        float GetNeedValue(NeedType needType);

        IModifications Modifications { get; }

        /// <summary>
        /// The discontent now, then after each change.
        /// </summary>
        IObservable<ITribeDiscontent> OnChangedAsObservable();
    }
}
