using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.SpiritualUpgrades;

namespace RALVALOR.Core.Models.Rituals
{
    /// <summary>
    /// A ritual of a spirit lodge: started when ready, it asks members to come, goes on, ends and then cools down.
    /// </summary>
    public interface IRitual
    {
        RitualStatus Status { get; }

        MedicineType MedicineType { get; set; }

        bool CanChangeMedicineType { get; }

        bool CanStartRitual { get; }

        float CooldownLeftInTicks { get; }

        int EndingStepDurationInTicks { get; }

        IReadOnlyList<Agent> Attendees { get; }

        IEnumerable<RitualUnavailabilityReason> GetUnavailabilityReasons();

        void Start();

        /// <summary>
        /// A member answers the request and takes part.
        /// </summary>
        void Attend(Agent agent);

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<IRitual> OnChangedAsObservable();

        IObservable<RitualStatus> OnRitualStatusChangedAsObservable();

        /// <summary>
        /// The spiritual points a held ritual gives a tree, one tree for each medicine it used.
        /// </summary>
        IObservable<(SpiritualUpgradeTreeType Tree, int Points)> OnSpiritualPointsGainedAsObservable();
    }
}
