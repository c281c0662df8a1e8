/*
 * Supplies the journey-started panel's text from the Started status's localization keys.
 * Acknowledging plays the journey start sound, then hides the journey window.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.JourneyWindow.Started
{
    public class JourneyStartedViewModel
    {
        private readonly IUIElementService _uiElementService;

        public JourneyStartedViewModel(IUIElementService uiElementService)
        {
            _uiElementService = uiElementService;
        }
        
        public string Description => JourneyStatus.Started.ToDescriptionLocaKey().Localize();
        /// <summary>
        /// The button label is uppercased after it is localized.
        /// </summary>
        public string AcknowledgeButtonLabel => JourneyStatus.Started.ToActionLocaKey().Localize().ToAllcaps();

        public void Acknowledge()
        {
            FabricEventManager.PostEvent(
                FabricEventName.SFXJourneyStart, 
                Fabric.EventAction.PlaySound
            );
            
            _uiElementService.HideUiElement(UIElementId.JourneyWindow);
        }
    }
}
