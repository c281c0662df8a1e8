/*
 * Drives the agents window. Initialize registers show and hide handling for the Agents UI element.
 * Once the element exists, its root is bound as an AgentsWindowView to a view model built from the
 * agent and perk services, and the binding is tied to the UI document game object. The root is
 * then placed behind the heads-up display.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.AgentsWindow
{
    public class AgentsWindowController : UiElementController, IInitializable
    {
        [Inject] private IAgentService _agentService;
        [Inject] private IPerkService _perkService;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        /// <summary>
        /// Reports CampManagement to the base controller as this window's forced-pause reason.
        /// </summary>
        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.CampManagement;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.Agents);
        }

        protected override void OnUiElementCreated()
        {
            Root
                .As<AgentsWindowView>()
                .Bind(new AgentsWindowViewModel(_agentService, _perkService))
                .AddTo(UIDocumentGameObject);
            // The lazy wrapper resolves the z-index controller here, only after the root has been
            // created and bound.
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
