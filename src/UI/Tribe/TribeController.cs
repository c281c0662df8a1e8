/*
 * Builds and attaches the tribe window's view model when its UI element is created. Initialize
 * registers show and hide handling for the Tribe element id. Once the element exists,
 * OnUiElementCreated gathers the model objects from the injected services into a TribeViewModel.
 * It then binds the root as a TribeView and places it behind the heads-up display.
 */
using RALVALOR.Core.AgentBehaviour.Interactions;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Models.Tribe.Panic;
using RALVALOR.Core.Models.Tribe.Riot;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Tribe
{
    public class TribeController : UiElementController, IInitializable
    {
        [Inject] private ITribeFearService _tribeFearService;
        [Inject] private ITribeDiscontentService _tribeDiscontentService;
        [Inject] private IAgentInteractionService _agentInteractionService;
        [Inject] private IToleranceService _toleranceService;
        [Inject] private IStabilityService _stabilityService;
        [Inject] private ITribeGrowthService _tribeGrowthService;
        [Inject] private IPerkService _perkService;
        [Inject] private ITribeRiotService _tribeRiotService;
        [Inject] private ITribePanicService _tribePanicService;
        [Inject] private IMedicineDistributionService _medicineDistributionService;
        /// <summary>
        /// Resolved lazily, so the z-index controller is only fetched on the first Value access in
        /// OnUiElementCreated.
        /// </summary>
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {
            // Registration happens at container initialization, before any show request for the
            // Tribe id can arrive.
            SetupWindowShowHideEvents(UIElementId.Tribe);
        }

        protected override void OnUiElementCreated()
        {
            TribeViewModel viewModel = new TribeViewModel(
                _tribeFearService.Fear,
                _tribeDiscontentService.Discontent,
                _agentInteractionService,
                _toleranceService.Tolerance,
                _stabilityService.Stability,
                _tribeGrowthService.Growth,
                _perkService,
                _tribePanicService.Panic,
                _tribeRiotService.Riot,
                _medicineDistributionService);

            // AddTo ties every subscription made in Bind to the UI document's GameObject, so they
            // are disposed when that object is destroyed.
            Root.As<TribeView>()
                .Bind(viewModel)
                .AddTo(UIDocumentGameObject);

            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
