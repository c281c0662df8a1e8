/*
 * Creates a hive entity for each hive the locust hive service reports as spawned. It looks up the
 * tile at the hive's centre and passes that tile to the factory.
 */
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.Locust.Hives
{
    public class LocustHiveEntityInitializer : IInitializable
    {
        private readonly ILocustHiveService _locustHiveService;
        private readonly LocustHiveEntityFactory _locustHiveEntityFactory;
        private readonly ITileService _tileService;

        [Inject]
        public LocustHiveEntityInitializer(ILocustHiveService locustHiveService,
            LocustHiveEntityFactory locustHiveEntityFactory, ITileService tileService)
        {
            _locustHiveService = locustHiveService;
            _locustHiveEntityFactory = locustHiveEntityFactory;
            _tileService = tileService;
        }

        public void Initialize()
        {
            // Unlike several other initializers, this one queues no work on a loading service. The
            // entity is created directly in the callback.
            _locustHiveService.OnHiveSpawnedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(hive =>
                {
                    // The factory and the entity read the hive through this tile, so the tile has
                    // to hold the spawned hive by this time.
                    var centerTile = _tileService.Get(hive.Center);
                    _locustHiveEntityFactory.Create(centerTile);
                })
                .AddToScene();
        }
    }
}
