using System;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building whose workers may go and destroy locust hives.
    /// </summary>
    public interface IShouldKillLocustHivesBuilding : IBuilding
    {
        /// <summary>
        /// Setting this is what the observable below reports to its subscribers.
        /// </summary>
        bool ShouldKillLocustHives { get; set; }

        /// <summary>
        /// The setting now, then each change.
        /// </summary>
        IObservable<bool> OnShouldKillLocustHivesChangedAsObservable();
    }
}
