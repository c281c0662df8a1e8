/*
 * Builds one button model per panel in a fixed order. Each model gets the shared visibility
 * service and its own highlight stream from the highlight service.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.UiElementButtons
{
    public class UiElementButtonsViewModel
    {
        private readonly IUIElementService _uiElementService;
        private readonly IUIHighlightService _uiHighlightService;

        public UiElementButtonsViewModel(IUIElementService uiElementService, IUIHighlightService uiHighlightService)
        {
            _uiElementService = uiElementService;
            _uiHighlightService = uiHighlightService;
        }

        /// <summary>
        /// The Select is deferred, so each enumeration creates new models and asks for new
        /// highlight streams. The ids listed here must match the cases in the buttons view's name
        /// lookup.
        /// </summary>
        public IEnumerable<UiElementButtonViewModel> ViewModels => new[]
        {
            UIElementId.Worship,
            UIElementId.Tribe,
            UIElementId.BuildingBlueprints,
            UIElementId.Cohesion,
            UIElementId.AgentManagement,
            UIElementId.BuildingUpgrade,
            UIElementId.Philosophies,
        }.Select(uiElementId =>
            new UiElementButtonViewModel(
                uiElementId,
                _uiHighlightService.GetUIElementState(uiElementId),
                _uiElementService));
    }
}
