using System;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Rituals;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building that holds rituals with the medicines of its quadrant.
    /// </summary>
    public interface IRitualBuilding : IBuilding
    {
        IRitual Ritual { get; }

        /// <summary>
        /// The medicines the ritual can use. MedicineDistributions below says how they are shared
        /// out.
        /// </summary>
        MedicineCollection MedicineCollection { get; }

        IMedicineDistributions MedicineDistributions { get; }

        /// <summary>
        /// Whether the ritual can be started now, then each change.
        /// </summary>
        IObservable<bool> OnCanStartChangedAsObservable();
    }
}
