using System;
using RALVALOR.Core.Models.Buildings;

namespace RALVALOR.Core.UI
{
    /// <summary>
    /// Which buttons the game points the player to.
    /// </summary>
    public interface IUIHighlightService
    {
        IObservable<bool> GetUIElementState(UIElementId uiElementId);

        IObservable<bool> GetBuildingHighlightState(BuildingType type);
    }
}
