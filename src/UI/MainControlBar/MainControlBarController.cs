/*
 * Builds the main control bar UI at startup. Zenject fills the twelve service fields, then calls
 * Initialize, which asks the base Controller to create the UI element. When OnUiElementCreated
 * runs, it passes every service to one MainControlBarViewModel and binds that view model to the
 * root MainControlBarView, so the view model, not this controller, works with the game services.
 */
namespace RALVALOR.Game.UI.MainControlBar
{
    using Camera;
    using Cheats;
    using Core.Models.Buildings;
    using Core.Models.Disasters;
    using Core.Models.GlobalFireControl;
    using Core.Models.Light;
    using Core.Models.NightHorn;
    using Core.Models.Timeline;
    using Core.Time;
    using Core.UI;
    using UniRx;
    using Util.UiToolkit.Extensions;
    using Zenject;

    public class MainControlBarController : Controller, IInitializable
    {
        /// <summary>
        /// Zenject fills each field through field injection before Initialize runs. None of them is
        /// read until the view model is built.
        /// </summary>
        [Inject]
        private IUIElementService _uiElementService;

        [Inject]
        private IUIHighlightService _uiHighlightService;

        [Inject]
        private ITimelineService _timelineService;

        [Inject]
        private INightHornService _nightHornService;

        [Inject]
        private INightHornAutomationService _nightHornAutomationService;

        [Inject]
        private IGlobalFireControlService _globalFireControlService;

        [Inject]
        private ISunlightService _sunlightService;

        [Inject]
        private IDisasterService _disasterService;

        [Inject]
        private ICheatService _cheatService;

        [Inject]
        private ITickService _tickService;

        [Inject]
        private ITheFireService _theFireService;

        [Inject]
        private ICameraController _cameraController;

        public void Initialize()
        {
            CreateUiElementInstance();
        }

        protected override void OnUiElementCreated()
        {
            // AddTo registers the binding's disposable with this controller, so the view's
            // subscriptions are released together with it.
            Root.As<MainControlBarView>().Bind(
                    new MainControlBarViewModel(
                        _nightHornService,
                        _nightHornAutomationService,
                        _timelineService,
                        _globalFireControlService,
                        _uiElementService,
                        _uiHighlightService,
                        _sunlightService,
                        _disasterService,
                        _cheatService,
                        _tickService,
                        _theFireService,
                        _cameraController
                    )
                )
                .AddTo(this);
        }
    }
}
