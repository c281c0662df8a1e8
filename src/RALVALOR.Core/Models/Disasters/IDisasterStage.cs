using System;
using RALVALOR.Core.Models.Disasters.Definitions;

namespace RALVALOR.Core.Models.Disasters
{
    /// <summary>
    /// The running stage of the current disaster.
    /// </summary>
    public interface IDisasterStage
    {
        IDisasterStageDefinition Definition { get; }

        int ActiveTimeLeft { get; }

        /// <summary>
        /// How much of the stage has passed, in [0, 1].
        /// </summary>
        float Progress { get; }

        /// <summary>
        /// The stage now and after each tick of it.
        /// </summary>
        IObservable<IDisasterStage> OnChangedAsObservable();
    }
}
