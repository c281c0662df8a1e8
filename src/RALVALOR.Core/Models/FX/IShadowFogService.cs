using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.FX
{
    /// <summary>
    /// The tiles the shadow fog covers.
    /// </summary>
    public interface IShadowFogService
    {
        /// <summary>
        /// The covered positions at each change; none when the fog lifts.
        /// </summary>
        IObservable<ISet<Position>> OnShadowFogChangedAsObservable();

        void Cover(IEnumerable<Position> positions);
    }
}
