/*
 * Creates an entity for every animal the animal service reports as spawned. The creation is not
 * done inside the subscription callback; it is enqueued on the loading service. Zenject starts the
 * subscription by calling Initialize.
 */
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Loading;
using UniRx;

namespace RALVALOR.Game.Entities.Initializers
{
    public class AnimalEntityInitializer : Zenject.IInitializable
    {
        private readonly IAnimalService _animalService;
        private readonly AnimalEntityFactory _animalEntityFactory;
        private readonly IAsyncLoadingService _asyncLoadingService;

        [Zenject.Inject]
        public AnimalEntityInitializer(IAnimalService animalService, AnimalEntityFactory animalEntityFactory,
            IAsyncLoadingService asyncLoadingService)
        {
            _animalService = animalService;
            _animalEntityFactory = animalEntityFactory;
            _asyncLoadingService = asyncLoadingService;
        }

        public void Initialize()
        {
            _animalService.OnAnimalSpawnedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(animal =>
                {
                    // Only a closure over the animal is queued. The factory call happens later,
                    // when the loading service runs its queue.
                    _asyncLoadingService.Enqueue(() => { _animalEntityFactory.Create(animal); });
                })
                .AddToScene();
        }
    }
}
