/*
 * Spawns a short-lived lightning entity at each position the lightning service reports.
 * DestroyWithDelay is called on every created entity and no reference to it is kept, so nothing
 * here removes or reuses it later.
 */
using RALVALOR.Core.Models.FX;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class LightningEntityInitializer : IInitializable
    {
        private readonly ILightningService _lightningService;
        private readonly LightningEntityFactory _lightningEntityFactory;

        [Inject]
        public LightningEntityInitializer(ILightningService lightningService, LightningEntityFactory lightningEntityFactory)
        {
            _lightningService = lightningService;
            _lightningEntityFactory = lightningEntityFactory;
        }

        public void Initialize()
        {
            _lightningService.OnLightningChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(position => { _lightningEntityFactory.Create(position).DestroyWithDelay(); })
                .AddToScene();
        }
    }
}
