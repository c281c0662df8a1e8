/*
 * Creates a caravan entity through the factory for each caravan the caravan service reports as
 * created. The subscription starts when Zenject calls Initialize.
 */
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using UniRx;

namespace RALVALOR.Game.Entities.Initializers
{
    public class CaravanEntityInitializer : Zenject.IInitializable
    {
        private readonly ICaravanService _caravanService;
        private readonly CaravanEntityFactory _caravanEntityFactory;

        [Zenject.Inject]
        public CaravanEntityInitializer(ICaravanService caravanService, CaravanEntityFactory caravanEntityFactory)
        {
            _caravanService = caravanService;
            _caravanEntityFactory = caravanEntityFactory;
        }

        public void Initialize()
        {
            // Unlike the agent, animal and building initializers, this one queues nothing on a
            // loading service. The factory runs directly inside the subscription callback.
            _caravanService.OnCaravanCreatedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(c => { _caravanEntityFactory.Create(c); })
                .AddToScene();
        }
    }
}
