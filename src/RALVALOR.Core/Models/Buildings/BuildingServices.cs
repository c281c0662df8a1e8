using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings
{
    public interface IBuilding
    {
    }

    public interface IPlaceBuildingService
    {
        bool PlacementOngoing { get; }
        void Abort();
    }

    public interface ISelectedBuildingService
    {
        Optional<IBuilding> SelectedBuilding { get; }
        KeyCode SelectNextHotKey { get; }
        KeyCode SelectPreviousHotKey { get; }
        void SelectNext();
        void SelectPrevious();
    }
}
