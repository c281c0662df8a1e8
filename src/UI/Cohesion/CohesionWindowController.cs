/*
 * Opens the cohesion window as a UI element tied to the cohesion-window id. It binds the window's
 * view to a view model built from the cohesion, faction and inner-conflict services, and places
 * the window behind the heads-up display. Initialize wires showing and hiding. The binding and
 * layering run each time the base class creates the element.
 */
using RALVALOR.Core.Models.Cohesion;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Cohesion
{
    public class CohesionWindowController : UiElementController, IInitializable
    {
        [Inject] private ICohesionService _cohesionService;
        [Inject] private IFactionService _factionService;
        [Inject] private IInnerConflictService _innerConflictService;
        /// <summary>
        /// Resolved only when Value is first read, which happens inside OnUiElementCreated.
        /// </summary>
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.CohesionWindow);
        }

        protected override void OnUiElementCreated()
        {
            // A new view model is built on every creation, and its bindings are disposed together
            // with the UI document object.
            var viewModel = new CohesionWindowViewModel(_cohesionService, _innerConflictService, _factionService);
            Root.As<CohesionWindowView>().Bind(viewModel).AddTo(UIDocumentGameObject);
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.CohesionWindow;
    }
}
