using System;

namespace RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl
{
    /// <summary>
    /// Tells all buildings whose workers can destroy locust hives to do so, or to stop.
    /// </summary>
    public interface IGlobalShouldKillLocustHivesControlService
    {
        void Toggle();

        /// <summary>
        /// The status now, then each change.
        /// </summary>
        IObservable<GlobalShouldKillLocustHivesControlStatus> OnStatusChangedAsObservable();
    }
}
