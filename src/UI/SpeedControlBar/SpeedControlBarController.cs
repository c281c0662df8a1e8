/*
 * Creates the speed-control bar's UI element in Initialize and binds a SpeedControlBarView to a
 * view model wrapping the tick service's Tick.
 */
using RALVALOR.Core.Time;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SpeedControlBar
{
    public class SpeedControlBarController : Controller, IInitializable
    {
        [Inject] private ITickService _tickService;

        public void Initialize()
        {
            CreateUiElementInstance();
        }

        protected override void OnUiElementCreated()
        {
            Root.As<SpeedControlBarView>().Bind(new SpeedControlBarViewModel(_tickService.Tick))
                .AddTo(this);
        }
    }
}
