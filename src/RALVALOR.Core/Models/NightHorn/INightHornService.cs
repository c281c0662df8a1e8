using System;
using RALVALOR.Core.Models.Perks.Definitions;
using UnityEngine;

namespace RALVALOR.Core.Models.NightHorn
{
    /// <summary>
    /// The horn that calls the tribe back at night.
    /// </summary>
    public interface INightHornService
    {
        NightHornStatus Status { get; }

        KeyCode Hotkey { get; }

        /// <summary>
        /// The perk the tribe has while the horn sounds.
        /// </summary>
        PerkType PerkType { get; }

        void Toggle(NightHornMode mode);

        /// <summary>
        /// The new status with the mode of the toggle, at each change.
        /// </summary>
        IObservable<Tuple<NightHornStatus, NightHornMode>> OnNightHornStatusChangedAsObservable();
    }
}
