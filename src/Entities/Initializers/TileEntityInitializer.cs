/*
 * Creates tile entities, together with their neighbours, for tiles that are not undiscovered. This
 * happens once all tiles are placed, and again whenever exploration moves a position to a status
 * other than undiscovered. All entity creation is handed to the async loading service as queued
 * work.
 */
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Loading;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class TileEntityInitializer : IInitializable
    {
        private readonly ITileService _tileService;
        private readonly TileEntityFactory _tileEntityFactory;
        private readonly IAsyncLoadingService _asyncLoadingService;
        private readonly ITileExplorationService _tileExplorationService;

        [Inject]
        public TileEntityInitializer(ITileService tileService, TileEntityFactory tileEntityFactory,
            IAsyncLoadingService asyncLoadingService, ITileExplorationService tileExplorationService)
        {
            _tileService = tileService;
            _tileEntityFactory = tileEntityFactory;
            _asyncLoadingService = asyncLoadingService;
            _tileExplorationService = tileExplorationService;
        }

        public void Initialize()
        {
            _tileService.OnAllTilesPlacedAObservable().Subscribe(_ =>
            {
                foreach (ITile tile in _tileService.Tiles)
                {
                    if (tile.Exploration.Status != TileExplorationStatus.Undiscovered)
                        CreateTileEntity(tile);
                }

                // Subscribed only after the initial pass, so exploration changes raised before all
                // tiles are placed are not seen here.
                _tileExplorationService.OnPositionExploredAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(change =>
                    {
                        ITile tile = _tileService.Get(change.Position);

                        // Changes back to undiscovered neither create nor remove anything.
                        if (change.To != TileExplorationStatus.Undiscovered)
                        {
                            CreateTileEntity(tile);
                        }
                    })
                    .AddToScene();
            }).AddToScene();
        }

        private void CreateTileEntity(ITile tile)
        {
            // Creation runs as a queued action of the loading service rather than inline. A tile
            // can be passed to Create several times: once for itself and once for each handled
            // neighbour.
            _asyncLoadingService.Enqueue(() =>
            {
                _tileEntityFactory.Create(tile);

                foreach (ITile neighbour in tile.NeighbouringTilesExclusive)
                    _tileEntityFactory.Create(neighbour);
            });
        }
    }
}
