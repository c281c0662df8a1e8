/*
 * Creates an unlock view for every quadrant whose status is locked but visible, once, when the
 * container initializes. Each view is bound to a view model built from the resource account,
 * camera and current-quadrant services. Each view model also gets a callback that hands its
 * quadrant to the caravan controller and then shows the send-caravan panel. All bindings are
 * gathered in one composite disposable that lives as long as the scene.
 */
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Camera;
using RALVALOR.Game.UI.SendOutpostCaravan;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Quadrants
{
    public class UnlockQuadrantController : IInitializable
    {
        private readonly UnlockQuadrantViewFactory _viewFactory;
        private readonly IQuadrantService _quadrantService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly CameraController _cameraController;
        private readonly SendOutpostCaravanController _sendOutpostCaravanController;
        private readonly IUIElementService _uiElementService;
        private readonly ICurrentQuadrantService _currentQuadrantService;

        [Inject]
        public UnlockQuadrantController(UnlockQuadrantViewFactory viewFactory, IQuadrantService quadrantService, IResourceAccountService resourceAccountService, CameraController cameraController, SendOutpostCaravanController sendOutpostCaravanController, IUIElementService uiElementService, ICurrentQuadrantService currentQuadrantService)
        {
            _viewFactory = viewFactory;
            _quadrantService = quadrantService;
            _resourceAccountService = resourceAccountService;
            _cameraController = cameraController;
            _sendOutpostCaravanController = sendOutpostCaravanController;
            _uiElementService = uiElementService;
            _currentQuadrantService = currentQuadrantService;
        }

        public void Initialize()
        {
            var disposable = new CompositeDisposable();

            foreach (var quadrant in _quadrantService.Quadrants)
            {
                // Quadrants in any other status get no view. The check runs only during this
                // single pass.
                if (quadrant.Status != QuadrantStatus.LockedButVisible) continue;

                // The lambda captures the foreach variable, which C# gives a fresh copy on each
                // iteration, so each view's callback refers to its own quadrant.
                _viewFactory.Create(quadrant.Id).Bind(new UnlockQuadrantViewModel(quadrant, _resourceAccountService, _cameraController, () =>
                {
                    // The quadrant is assigned before the panel is shown, so the panel reads the
                    // clicked quadrant when it opens.
                    _sendOutpostCaravanController.Quadrant = quadrant;
                    _uiElementService.ShowUiElement(UIElementId.SendCaravanPanel);
                }, _currentQuadrantService)).AddTo(disposable);
            }

            disposable.AddToScene();
        }
    }
}
