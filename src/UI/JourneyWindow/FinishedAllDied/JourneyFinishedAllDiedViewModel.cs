/*
 * Supplies the all-dead end screen with text from the AllDead status keys, and lets the player
 * conclude the journey, which also closes the journey window.
 */
using System;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.FinishedAllDied;

public class JourneyFinishedAllDiedViewModel
{
    private readonly IJourney _journey;
    private readonly IUIElementService _uiElementService;

    public JourneyFinishedAllDiedViewModel(IJourney journey, IUIElementService uiElementService)
    {
        _journey = journey;
        _uiElementService = uiElementService;
    }

    public string Description => JourneyStatus.AllDead.ToDescriptionLocaKey().Localize();

    public string ConcludeButtonLabel => JourneyStatus.AllDead.ToActionLocaKey().Localize().ToAllcaps();

    /// <summary>
    /// Re-evaluated on every journey change, so the button hides once the journey reports itself
    /// concluded.
    /// </summary>
    public IObservable<bool> ConcludeButtonIsVisible => _journey.OnChangedAsObservable().Select(_ => !_journey.IsConcluded);

    public void Conclude()
    {
        // A click on an already concluded journey plays no sound, does not conclude again and
        // leaves the window alone.
        if (!_journey.IsConcluded)
        {
            FabricEventManager.PostEvent(FabricEventName.UiCloseWindow);
            _journey.Conclude();
            // The window is closed through the UI element service only after the journey has been
            // concluded.
            _uiElementService.HideUiElement(UIElementId.ViewJourney);
        }
    }
}
