using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public interface IBuildingUpgradeService
    {
        /// <summary>
        /// In BuildingUpgradeService, each read gives a new copy of the list.
        /// </summary>
        IList<IBuildingUpgrade> Upgrades { get; }

        /// <summary>
        /// After each unlock of an upgrade.
        /// </summary>
        IObservable<Unit> OnUpgradeChangedAsObservable();
    }
}
