using System;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Disasters
{
    public interface IDisasterService
    {
        Optional<DisasterType> CurrentDisaster { get; }

        Optional<IDisasterStage> CurrentStage { get; }

        /// <summary>
        /// The disaster that lasts at the round (past or to come), if one does.
        /// </summary>
        Optional<DisasterType> GetDisasterAt(int round);

        IObservable<DisasterDefinition> OnDisasterTriggeredAsObservable();

        IObservable<DisasterDefinition> OnDisasterEndedAsObservable();

        /// <summary>
        /// A disaster's type with true when it starts, with false when it ends.
        /// </summary>
        IObservable<(DisasterType Type, bool IsActive)> OnDisasterStateChangedAsObservable();

        /// <summary>
        /// Each stage as it starts; first the current one, if there is one and if asked for.
        /// </summary>
        IObservable<IDisasterStage> OnDisasterStageChangedAsObservable(bool startWithCurrentStage = true);
    }
}
