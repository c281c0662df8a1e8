/*
 * Creates the time bar UI element when the container calls Initialize. Once the element exists,
 * its TimeBarView is bound to a view model built from the injected tick, act, UI element and
 * highlight services. AddTo ties the binding's disposable to this controller's lifetime.
 */
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.TimeBar
{
    public class TimeBarController : Controller, IInitializable
    {
        [Inject] private ITickService _tickService;
        [Inject] private IActService _actService;
        [Inject] private IUIElementService _uiElementService;
        [Inject] private IUIHighlightService _uiHighlightService;

        public void Initialize()
        {
            CreateUiElementInstance();
        }

        protected override void OnUiElementCreated()
        {
            Root.As<TimeBarView>().Bind(new TimeBarViewModel(
                _tickService.Tick,
                _actService,
                _uiElementService,
                _uiHighlightService
            )).AddTo(this);
        }
    }
}
