using System;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Monument.Districts
{
    /// <summary>
    /// The district the builders work on; after the player changes it, it cannot be changed again for a while.
    /// </summary>
    public interface IDistrictActivity
    {
        Optional<MonumentDistrictType> ActiveDistrict { get; }

        bool CanChangeActiveDistrict { get; }

        /// <summary>
        /// Makes the district the active one; an insinuated change (not the player's) is made even during the cooldown and starts none.
        /// </summary>
        void SetActiveDistrict(MonumentDistrictType districtType, bool insinuateChange);

        void UnsetActiveDistrict();

        IObservable<Optional<MonumentDistrictType>> OnActiveDistrictChangedAsObservable();

        /// <summary>
        /// The ticks left of the cooldown now, then each new value.
        /// </summary>
        IObservable<float> OnCooldownChangedAsObservable();
    }
}
