using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.FX
{
    /// <summary>
    /// The tiles the shadow tentacles reach out of.
    /// </summary>
    public interface IShadowTentacleService
    {
        /// <summary>
        /// The covered positions at each change; none when they withdraw.
        /// </summary>
        IObservable<ISet<Position>> OnShadowTentacleChangedAsObservable();

        void Reach(IEnumerable<Position> positions);
    }
}
