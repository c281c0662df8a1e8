/*
 * Builds the visible game objects for one map tile from its model. At Start it creates overlays
 * for tiles that are not hidden, then the environment. The environment covers water updates,
 * type-specific and resource entities, decoration, macro tile, texture and mesh. Two flags make
 * each build run at most once per component. Exploration changes later add overlays when a tile
 * becomes Explored or Revealed, and destroy the game object when it returns to Hidden.
 * Subscriptions are tied to this component with AddTo.
 */
using System;
using RALVALOR.Core;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Entities.Initializers;
using RALVALOR.Game.Entities.Tiles.CopperOre;
using RALVALOR.Game.Entities.Tiles.Forest;
using RALVALOR.Game.Entities.Tiles.MushroomSwamp;
using RALVALOR.Game.Entities.Tiles.Plains;
using RALVALOR.Game.Entities.Tiles.PoppyField;
using RALVALOR.Game.Entities.Tiles.Rock;
using RALVALOR.Game.Entities.Tiles.Ruin;
using RALVALOR.Game.Entities.Tiles.ToadPond;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Tiles
{
    public class TileEntity : MonoBehaviour
    {
        /// <summary>
        /// Must be set before Start runs, because Start reads it at once and has no null check.
        /// </summary>
        public ITile Tile { private get; set; }

        [Inject] private TileTypeSpecificEntityFactory _tileTypeSpecificEntityFactory;
        [Inject] private LightableEntityFactory _lightableEntityFactory;
        [Inject] private CanShowBuildingAreaEntityFactory _canShowBuildingAreaEntityFactory;
        [Inject] private CanShowIfBuildingCanBePlacedEntityFactory _showIfBuildingCanBePlacedEntityFactory;

        [Inject] private ITilemapsEntity _tilemapsEntity;
        [Inject] private ITileTypeMeshesEntity _tileTypeMeshesEntity;
        [Inject] private RALVALOR.Core.Models.MacroTiles.IMacroTileService _macroTileService;
        [Inject] private RALVALOR.Core.Models.TileDecorations.IDecorationService _decorationService;
        [Inject] private DecorationEntityFactory _decorationEntityFactory;

        [Inject] private ResourceEntityFactory<CopperOreEntity> _copperOreEntityFactory;
        [Inject] private ResourceEntityFactory<MushroomsEntity> _mushroomEntityFactory;
        [Inject] private ResourceEntityFactory<PoppiesEntity> _poppiesEntityFactory;
        [Inject] private ResourceEntityFactory<ToadsEntity> _toadsEntityFactory;
        [Inject] private ResourceEntityFactory<TreesEntity> _treesEntityFactory;
        [Inject] private ResourceEntityFactory<RockEntity> _rockEntityFactory;

        /// <summary>
        /// Set before the work is done, so a repeated call returns early even if the first one is
        /// still running.
        /// </summary>
        private bool _tileTypeEnvironmentInstantiated;
        private bool _tileTypeOverlaysInstantiated;

        protected void Start()
        {
            InitializeFogOfWar();
        }

        /// <summary>
        /// Subscribes to exploration changes and destroys the whole tile object when the new status
        /// is Hidden. The overlays are removed along with it.
        /// </summary>
        private void InstantiateTileTypeEnvironment()
        {
            if (_tileTypeEnvironmentInstantiated)
            {
                return;
            }

            _tileTypeEnvironmentInstantiated = true;

            Tile.Exploration
                .OnStatusChangedAsObservable()
                .Subscribe(change =>
                {
                    if (change.Item2 == TileExplorationStatus.Hidden)
                    {
                        Destroy(gameObject);
                    }
                })
                .AddTo(this);

            // Water updates, type-specific entities, decorations and macro tiles are handled only
            // when HoleState is Available. The texture and mesh further down are created for every
            // tile.
            if (Tile.HoleState == TileHoleState.Available)
            {
                Tile.TileWater
                    .OnWaterLevelChangedAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(change => _tilemapsEntity.UpdateWaterTile(Tile, change.Item1))
                    .AddTo(this);

                // Matches on the concrete tile class. Plains and ruins get only a marker entity,
                // and the other listed types also get a resource entity. A tile class not listed
                // here gets neither, without any error.
                switch (Tile)
                {
                    case ForestTile _:
                        _tileTypeSpecificEntityFactory.Create<ForestTileEntity>(gameObject, Tile);
                        _treesEntityFactory.Create(gameObject, Tile);
                        break;

                    case PlainTile _:
                        _tileTypeSpecificEntityFactory.Create<PlainTileEntity>(gameObject, Tile);
                        break;

                    case MushroomSwampTile _:
                        _tileTypeSpecificEntityFactory.Create<MushroomSwampTileEntity>(gameObject, Tile);
                        _mushroomEntityFactory.Create(gameObject, Tile);
                        break;

                    case PoppyFieldTile _:
                        _tileTypeSpecificEntityFactory.Create<PoppyFieldTileEntity>(gameObject, Tile);
                        _poppiesEntityFactory.Create(gameObject, Tile);
                        break;

                    case ToadPondTile _:
                        _tileTypeSpecificEntityFactory.Create<ToadPondTileEntity>(gameObject, Tile);
                        _toadsEntityFactory.Create(gameObject, Tile);
                        break;

                    case RockTile _:
                        _tileTypeSpecificEntityFactory.Create<RockTileEntity>(gameObject, Tile);
                        _rockEntityFactory.Create(gameObject, Tile);
                        break;

                    case CopperOreTile _:
                        _tileTypeSpecificEntityFactory.Create<CopperOreTileEntity>(gameObject, Tile);
                        _copperOreEntityFactory.Create(gameObject, Tile);
                        break;

                    case RuinTile _:
                        _tileTypeSpecificEntityFactory.Create<RuinTileEntity>(gameObject, Tile);
                        break;
                }

                // At most one decoration and one macro tile are placed per tile position, and only
                // when the service finds one.
                if (_decorationService.TryGetDecoration(Tile.Position, out var decoration))
                {
                    _decorationEntityFactory.Create(decoration);
                }

                if (_macroTileService.TryGetMacroTile(Tile.Position, out var macroTile))
                {
                    _tilemapsEntity.PlaceMacroTile(macroTile);
                }
            }

            _tilemapsEntity.CreateTileTexture(Tile);
            _tileTypeMeshesEntity.CreateTileTypeMesh(Tile);
        }

        /// <summary>
        /// Creates the lighting and hover, building-area and placement-indicator overlays as
        /// children of this transform. The flag prevents duplicates when several exploration
        /// changes arrive.
        /// </summary>
        private void InstantiateTileTypeOverlays()
        {
            if (_tileTypeOverlaysInstantiated)
            {
                return;
            }

            _tileTypeOverlaysInstantiated = true;
            _lightableEntityFactory.Create(Tile.Lightable, Tile.Hoverable, Tile.Position, transform);
            _canShowBuildingAreaEntityFactory.Create(Tile.BuildingArea, transform);
            _showIfBuildingCanBePlacedEntityFactory.Create(Tile.BuildingCanBePlaced, transform);
        }

        private void InitializeFogOfWar()
        {
            // Overlays are built right away only for tiles that are not hidden. The environment is
            // always built, so hidden tiles still get their texture and mesh.
            if (Tile.Exploration.Status != TileExplorationStatus.Hidden)
            {
                InstantiateTileTypeOverlays();
            }

            InstantiateTileTypeEnvironment();
            UpdateName();

            Tile.Exploration.OnStatusChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(change =>
                {
                    // The second item of the change is the new status. Moving to Explored or
                    // Revealed builds the overlays, and the name is refreshed on every change.
                    var (_, currentValue) = change;
                    if (currentValue == TileExplorationStatus.Explored || currentValue == TileExplorationStatus.Revealed)
                    {
                        InstantiateTileTypeOverlays();
                    }

                    UpdateName();
                })
                .AddTo(this);
        }

        /// <summary>
        /// Runs only when GameSettings.UpdateTileNames is set. The name then takes the form
        /// position-tile class name-exploration status, which makes tiles easy to tell apart in the
        /// scene hierarchy.
        /// </summary>
        private void UpdateName()
        {
            if (GameSettings.UpdateTileNames)
            {
                gameObject.name = $"{Tile.Position}-{Tile.GetType().Name}-{Tile.Exploration.Status}";
            }
        }
    }
}
