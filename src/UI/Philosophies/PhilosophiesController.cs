/*
 * Binds the philosophy panel to its view model once the panel's UI element exists and keeps it
 * behind the heads-up display, while Initialize registers show and hide handling for the
 * PhilosophyPanel id.
 */
using RALVALOR.Core.Models.Philosophies;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Philosophies {
    public class PhilosophiesController : UiElementController, IInitializable {
        [Inject]
        private IPhilosophyService _philosophyService;
        [Inject]
        private ILazyInject<IUIZIndexController> _uIzIndexController;
        [Inject]
        private IToleranceService _toleranceService;

        public void Initialize() {
            SetupWindowShowHideEvents(UIElementId.PhilosophyPanel);
        }

        protected override void OnUiElementCreated() {
            // Tolerance is passed as a getter, so the view model reads the current value on each
            // call; the binding lives as long as the UI document's game object.
            Root
                .As<PhilosophiesView>()
                .Bind(new PhilosophiesViewModel(_philosophyService, () => _toleranceService.Tolerance.Value))
                .AddTo(UIDocumentGameObject);

            _uIzIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.Philosophy;
    }
}
