/*
 * Opens the current-act window tied to the acts window id. Initialize wires showing and hiding.
 * Each creation binds the view to a fresh view model over the act and perk services, with the
 * bindings disposed together with the UI document object. The window is then placed behind the
 * heads-up display.
 */
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.CurrentAct
{
    public class CurrentActController : UiElementController, IInitializable
    {
        [Inject] private IActService _actService;
        [Inject] private IPerkService _perkService;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.ActsWindow);
        }

        protected override void OnUiElementCreated()
        {
            Root.As<CurrentActView>().Bind(new CurrentActViewModel(_actService, _perkService))
                .AddTo(UIDocumentGameObject);
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.ActsWindow;
    }
}
