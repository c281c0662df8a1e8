/*
 * Opens the outpost caravan window. Initialize registers the window's show/hide handling for its
 * UI element id. When the element is created, its root view is bound to a new view model built
 * from the current Quadrant and the injected services, and that binding is tied to the UI document
 * object's lifetime. The root is then placed behind the heads-up display.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SendOutpostCaravan
{
    public class SendOutpostCaravanController : UiElementController, IInitializable
    {
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;
        [Inject] private IAgentService _agentService;
        [Inject] private IUIElementService _uiElementService;
        [Inject] private ICaravanService _caravanService;
        [Inject] private IPerkService _perkService;

        /// <summary>
        /// Read only when the view model is built in OnUiElementCreated, so it has to be set before
        /// the element is created.
        /// </summary>
        public IQuadrant Quadrant { private get; set; }

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.SendOutpostCaravan);
        }

        /// <summary>
        /// Names this window as the pause reason that the base controller uses while the window is
        /// shown.
        /// </summary>
        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.SendOutpostCaravanWindow;

        protected override void OnUiElementCreated()
        {
            // The binding is added to UIDocumentGameObject, so its lifetime follows that object
            // rather than this controller.
            Root
               .As<SendOutpostCaravanView>()
               .Bind(new SendOutpostCaravanViewModel(Quadrant, _agentService, _uiElementService, _caravanService,
                                                     _perkService))
               .AddTo(UIDocumentGameObject);

            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
