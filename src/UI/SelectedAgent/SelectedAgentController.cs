/*
 * Drives the selected-agent panel. When the UI element is created, it initializes the
 * expand/collapse sub-controller and then rebinds the panel view to a fresh view model for each
 * agent selection. Escape collapses the panel while it is expanded. Subscriptions live as long as
 * the UI document game object, and the sub-controller is reset when the element is destroyed.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class SelectedAgentController : UiElementController, IUiElementEscapeKeyHandlingController, IInitializable
    {
        [Inject] private ISelectedAgentService _selectedAgentService;
        [Inject] private IAgentService _agentService;
        [Inject] private IPerkService _perkService;
        [Inject] private IUIElementService _uiElementService;
        [Inject] private ExpandCollapseSubController _expandCollapseSubController;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {

            SetupWindowShowHideEvents(UIElementId.SelectedAgent);
        }

        protected override void OnUiElementCreated()
        {
            CompositeDisposable disposables = new CompositeDisposable();

            // Per-agent bindings are disposed together with the document object, in addition to
            // being cleared on each new selection.
            disposables.AddTo(UIDocumentGameObject);

            // Initialized before the subscription below, because each view model it creates is
            // handed this sub-controller.
            _expandCollapseSubController.Initialize(ForcedPauseReason.HideUI);

            _selectedAgentService
                .OnAgentSelectedAsObservable()
                .SmartObserveOnMainThread()
                .Where(agent => agent.IsPresent)
                .Select(agent => agent.Value)
                .Subscribe(
                    agent =>
                    {
                        // Disposes the previous agent's binding first, so only one agent's
                        // subscriptions are live at a time.
                        disposables.Clear();

                        Root
                            .As<SelectedAgentView>()
                            .Bind(new SelectedAgentViewModel(
                                _expandCollapseSubController,
                                _selectedAgentService,
                                _agentService,
                                _perkService,
                                _uiElementService,
                                agent))
                            .AddTo(disposables);
                    })
                .AddTo(UIDocumentGameObject);

            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }

        protected override void OnUiElementDestroyed()
        {
            _expandCollapseSubController.Reset();
        }

        public UIElementId UIElementId => UIElementId.SelectedAgent;

        /// <summary>
        /// Escape is only claimed while the panel is expanded, and handling it collapses the panel.
        /// </summary>
        public bool CanHandleEscape => _expandCollapseSubController.Expanded.Value;

        public void HandleEscape()
        {
            _expandCollapseSubController.Collapse();
        }
    }
}
