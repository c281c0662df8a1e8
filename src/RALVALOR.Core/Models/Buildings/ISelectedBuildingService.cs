using System;
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// The building the player selected (the one tagged <see cref="Tag.Selected"/>).
    /// </summary>
    public interface ISelectedBuildingService
    {
        Optional<IBuilding> SelectedBuilding { get; }

        KeyCode SelectNextHotKey { get; }

        KeyCode SelectPreviousHotKey { get; }

        void SelectNext();

        void SelectPrevious();

        /// <summary>
        /// The previously and the newly selected building (null when none) at each change.
        /// </summary>
        IObservable<(IBuilding Previous, IBuilding Current)> OnBuildingSelectedAsObservable();
    }
}
