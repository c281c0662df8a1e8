/*
 * Builds and updates the Unity tilemaps that draw ground textures, macro tiles and water for the
 * hex tile grid. Initialize waits for the tile service to report that every tile is placed, then
 * on the main thread sizes the grid. It then builds lookup tables of Tile assets per biome, type
 * and style (plus macro size or water level) from the graphics configuration, creates child
 * GameObjects carrying Tilemap and TilemapRenderer, and finally subscribes to punch events.
 * CreateTileTexture, PlaceMacroTile and UpdateWaterTile index those tables and tilemaps directly,
 * so they depend on that setup having run first. Counters record how many ground textures were
 * drawn or skipped and are shown read-only in the inspector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NaughtyAttributes;
using RALVALOR.Core;
using RALVALOR.Core.Models.MacroTiles;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.GraphicsConfiguration;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.Tilemaps;
using Zenject;
using Grid = UnityEngine.Grid;
using Logger = RALVALOR.Core.Util.Logging.Logger;
using Tile = UnityEngine.Tilemaps.Tile;

namespace RALVALOR.Game.Entities.Initializers {
    public partial class TilemapsEntity : MonoBehaviour, ITilemapsEntity, IInitializable {
        /// <summary>
        /// Material assigned to every per-sort-order ground texture renderer created in
        /// InitializeTileTextures.
        /// </summary>
        private const MaterialId TilemapMaterialId = MaterialId.Tiles;
        private const MaterialId MacroTilemapMaterialId = MaterialId.MacroTiles;

        [Inject] private ITileService _tileService;
        [Inject] private IMacroTileService _macroTileService;
        [Inject] private Graphics _graphics;
        [SerializeField] private Grid grid;
        
        /// <summary>
        /// Lookup biome → type → style → Tile variants; types and styles missing from the graphics
        /// config get no key, and neither do styles skipped for having the lowest underground sort
        /// order.
        /// </summary>
        private readonly IDictionary<Biome, IDictionary<TileType, IDictionary<TileStyle, IList<Tile>>>> _tileTextures = new Dictionary<Biome, IDictionary<TileType, IDictionary<TileStyle, IList<Tile>>>> {
        };

        /// <summary>
        /// Same nesting as the texture lookup plus a MacroTileSize level; every size of an existing
        /// style has a list, which may be empty.
        /// </summary>
        private readonly IDictionary<Biome, IDictionary<TileType, IDictionary<TileStyle, IDictionary<MacroTileSize, IList<Tile>>>>>
            _macroTiles = new Dictionary<Biome, IDictionary<TileType, IDictionary<TileStyle, IDictionary<MacroTileSize, IList<Tile>>>>> {
            };
        
        /// <summary>
        /// Water Tile variants per biome and level; WaterLevel.None never gets an entry.
        /// </summary>
        private readonly IDictionary<Biome, IDictionary<WaterLevel, IList<Tile>>> _waterTiles = new Dictionary<Biome, IDictionary<WaterLevel, IList<Tile>>> {
        };
        
        /// <summary>
        /// One ground texture tilemap per underground sprite sort order, shared by every biome,
        /// type and style that uses that order.
        /// </summary>
        private readonly IDictionary<int, Tilemap> _tileTextureTilemaps = new Dictionary<int, Tilemap> {
        };

        /// <summary>
        /// Single tilemap for all macro tiles; each macro tile occupies only the cell at its
        /// center.
        /// </summary>
        private Tilemap _macroTilesTilemap;
        
        /// <summary>
        /// Tilemap drawn on per water level; its renderer's sorting order is the level's integer
        /// value, so higher levels sort above lower ones.
        /// </summary>
        private readonly IDictionary<WaterLevel, Tilemap> _waterTilemaps = new Dictionary<WaterLevel, Tilemap> {
        };

        /// <summary>
        /// Tilemap creation is deferred until all tiles exist and marshalled to the main thread
        /// because it creates Unity objects; the subscription is bound to the scene's lifetime.
        /// </summary>
        public void Initialize() {
            _tileService.OnAllTilesPlacedAObservable().SmartObserveOnMainThread().Subscribe(_ => { InitializeTilemap(); })
                .AddToScene();
        }

        /// <summary>
        /// Grid size is set before tilemaps are built, and punch handling is subscribed last so no
        /// punch arrives before the lookups and tilemaps exist.
        /// </summary>
        private void InitializeTilemap() {
            var stopwatch = Stopwatch.StartNew();

            InitializeGrid();
            InitializeTilemaps();
            InitializeHoleEvents();
            
            stopwatch.Stop();
            Logger.LogDebug($"Tilemaps initialized in {stopwatch.ElapsedMilliseconds}ms");
        }

        private void InitializeHoleEvents() {
            // The subscription is disposed together with this component.
            _tileService.OnTilesPunchedAObservable().SmartObserveOnMainThread().Subscribe(OnTilesPunched).AddTo(this);
        }
        
        /// <summary>
        /// Height is ScaleDeviation divided by cos 30°, about 1.1547 times the width; with
        /// ScaleDeviation 1 the cell is 1 × 1.1547, the height-to-width ratio of a pointy-top
        /// hexagon.
        /// </summary>
        private void InitializeGrid() {
            grid.cellSize = new(
                PositionConstants.ScaleDeviation,
                PositionConstants.ScaleDeviation / Mathf.Cos(Mathf.Deg2Rad * 30f),
                PositionConstants.ScaleDeviation
            );
        }

        private void InitializeTilemaps() {
            InitializeTileTextures();
            InitializeMacroTilemap();
            InitializeWaterTiles();
        }

        private void InitializeTileTextures() {
            // The minimum is needed up front because styles at that lowest sort order are skipped
            // below.
            var minSortingOrder = GetMinUndergroundSpriteSortOrder();
            
            var tileTexturesParent = new GameObject("TileTextures");
            tileTexturesParent.SetParent(gameObject);

            foreach (var biome in Enums.GetValues<Biome>()) {
                var biomeGraphics = _graphics.Biomes.GetFor(biome);

                _tileTextures[biome] = new Dictionary<TileType, IDictionary<TileStyle, IList<Tile>>>();
                
                foreach (var type in Enums.GetValues<TileType>()) {
                    if (!biomeGraphics.Tiles.Has(type)) {
                        continue;
                    }
                    
                    _tileTextures[biome][type] = new Dictionary<TileStyle, IList<Tile>>();

                    var tileTypeGraphics = biomeGraphics.Tiles.GetFor(type);

                    foreach (var style in Enums.GetValues<TileStyle>()) {
                        if (!tileTypeGraphics.Has(style)) {
                            continue;
                        }
                        
                        var styleGraphics = tileTypeGraphics.GetFor(style);

                        // Removes unnecessary tiles that are not underground. Before they relied on Tilemap optimization-modes: Individually or Chunk
                        // I cannot rely on this any more so I need to check if the tile is underground and only add it then.
                        // This has some downsides, because e.g. dark style is now always rendered even when there is no light source.
                        // But it is hard to check if a tile gets a light source later on at the server side.
                        // If we want to improve this, we could pull lighting into RALVALOR.Core and create all lighting before the server tilemap initialization.
                        if (minSortingOrder == styleGraphics.UndergroundSpriteSortOrder && !GameSettings.AlwaysRenderUndergroundSprites) {
                            continue;
                        }
                        
                        // One Tile asset per sprite variant; CreateTileTexture later picks one at
                        // random per cell.
                        var tiles = new List<Tile>();

                        foreach (var tileSprite in styleGraphics.UndergroundSpritesVariants) {
                            var tile = ScriptableObject.CreateInstance<Tile>();
                            tile.sprite = tileSprite;
                            tiles.Add(tile);
                        }
                        _tileTextures[biome][type][style] = tiles;
                        
                        var sortingOrder = styleGraphics.UndergroundSpriteSortOrder;
                        
                        // Tilemaps are keyed by sort order only, so if two styles both use order
                        // 3, the second one reuses the tilemap created for the first.
                        if (_tileTextureTilemaps.ContainsKey(sortingOrder)) {
                            continue;
                        }
                        
                        var tileTextureTilemapParent =
                            new GameObject($"TileTexture-OrderInLayer-{sortingOrder}");
                        tileTextureTilemapParent.SetParent(tileTexturesParent);
                        var tileTexturesTilemap = tileTextureTilemapParent.AddComponent<Tilemap>();
                        InitializeTilemap(tileTexturesTilemap);
                        var tileRenderer = tileTextureTilemapParent.AddComponent<TilemapRenderer>();
                        tileRenderer.material = TilemapMaterialId.ToMaterial();
                        // Ground textures render on the GroundTexture layer, ordered among
                        // themselves by the style's underground sort order.
                        tileRenderer.sortingLayerID = SortingLayerId.GroundTexture.ToId();
                        tileRenderer.sortingOrder = sortingOrder;
                        tileRenderer.mode = TilemapRenderer.Mode.SRPBatch;
                        _tileTextureTilemaps[sortingOrder] = tileTexturesTilemap;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the same biome, type and style graph as InitializeTileTextures; returns
        /// int.MaxValue when no style is configured.
        /// </summary>
        private int GetMinUndergroundSpriteSortOrder() {
            var minSortingOrder = int.MaxValue;
            foreach (var biome in Enums.GetValues<Biome>()) {
                var biomeGraphics = _graphics.Biomes.GetFor(biome);

                foreach (var type in Enums.GetValues<TileType>()) {
                    if (!biomeGraphics.Tiles.Has(type)) {
                        continue;
                    }
                    
                    var tileTypeGraphics = biomeGraphics.Tiles.GetFor(type);

                    foreach (var style in Enums.GetValues<TileStyle>()) {
                        if (!tileTypeGraphics.Has(style)) {
                            continue;
                        }
                        
                        var styleGraphics = tileTypeGraphics.GetFor(style);

                        minSortingOrder = Mathf.Min(minSortingOrder, styleGraphics.UndergroundSpriteSortOrder);
                    }
                }
            }
            
            return minSortingOrder;
        }

        private void InitializeMacroTilemap() {
            // Macro tiles share one tilemap on the GroundDeco sorting layer at order 0 and are put
            // on the MacroTiles object layer.
            _macroTilesTilemap = CreateTileMap("MacroTiles", MaterialId.MacroTiles, SortingLayerId.GroundDeco, 0, gameObject);
            _macroTilesTilemap.gameObject.layer = LayerId.MacroTiles.ToId();
            
            foreach (var biome in Enums.GetValues<Biome>()) {
                var biomeGraphics = _graphics.Biomes.GetFor(biome);

                _macroTiles[biome] = new Dictionary<TileType, IDictionary<TileStyle, IDictionary<MacroTileSize, IList<Tile>>>>();
                
                foreach (var type in Enums.GetValues<TileType>()) {
                    if (!biomeGraphics.Tiles.Has(type)) {
                        continue;
                    }
                    
                    _macroTiles[biome][type] = new Dictionary<TileStyle, IDictionary<MacroTileSize, IList<Tile>>>();

                    var tileTypeGraphics = biomeGraphics.Tiles.GetFor(type);

                    foreach (var style in Enums.GetValues<TileStyle>()) {
                        if (!tileTypeGraphics.Has(style)) {
                            continue;
                        }
                        
                        var styleGraphics = tileTypeGraphics.GetFor(style);

                        _macroTiles[biome][type][style] = new Dictionary<MacroTileSize, IList<Tile>>();
                        
                        // Every size gets an entry, even with no sprites, so PlaceMacroTile can
                        // index any size and then check for an empty list.
                        foreach (var size in Enums.GetValues<MacroTileSize>()) {
                            var macroTiles = new List<Tile>();

                            foreach (var tileSprite in styleGraphics.GetMacroTilesFor(size)) {
                                var tile = ScriptableObject.CreateInstance<Tile>();
                                tile.sprite = tileSprite;
                                macroTiles.Add(tile);
                            }
                            _macroTiles[biome][type][style][size] = macroTiles;
                        }
                    }
                }
            }
        }

        private void InitializeWaterTiles() {
            var waterTilesParent = new GameObject("WaterTiles");
            waterTilesParent.SetParent(gameObject);
            
            foreach (var biome in Enums.GetValues<Biome>()) {
                var biomeGraphics = _graphics.Biomes.GetFor(biome);
                
                _waterTiles[biome] = new Dictionary<WaterLevel, IList<Tile>>();

                // WaterLevel.None means no water, so it gets neither a tilemap nor sprites.
                Enums.GetValues<WaterLevel>().ForEach(waterLevel => {
                    if (waterLevel == WaterLevel.None) {
                        return;
                    }
                    
                    var waterTilemap = CreateTileMap($"WaterTiles-{waterLevel}", MaterialId.Water, SortingLayerId.Water,
                        (int) waterLevel, waterTilesParent);
                    // This entry is written again for each biome, so the tilemap created for the
                    // last biome is the one kept.
                    _waterTilemaps[waterLevel] = waterTilemap;
                    var tiles = biomeGraphics.Water.GetSpritesForLevel(waterLevel).Select(sprite => {
                        var tile = ScriptableObject.CreateInstance<Tile>();
                        tile.sprite = sprite;
                        return tile;
                    }).ToList();
                    _waterTiles[biome][waterLevel] = tiles;
                });
            }
        }

        /// <summary>
        /// Creates a named child GameObject with a configured Tilemap and an SRP-batched renderer
        /// using the given material, sorting layer and order.
        /// </summary>
        private Tilemap CreateTileMap(string mapName, MaterialId materialId, SortingLayerId sortingLayerId, int sortingOrder, GameObject parent) {
            var tileMapParent = new GameObject(mapName);
            tileMapParent.SetParent(parent);
            var waterTilemap = tileMapParent.AddComponent<Tilemap>();
            InitializeTilemap(waterTilemap);
            var blockRenderer = tileMapParent.AddComponent<TilemapRenderer>();
            blockRenderer.material = materialId.ToMaterial();
            blockRenderer.sortingLayerID = sortingLayerId.ToId();
            blockRenderer.sortingOrder = sortingOrder;
            blockRenderer.mode = TilemapRenderer.Mode.SRPBatch;

            return waterTilemap;
        }

        /// <summary>
        /// A texture is drawn only for a filled tile that has a neighbour with a lower underground
        /// sort order, unless the setting forces all textures; e.g. a tile at order 5 with
        /// neighbours at 5 and 3 is drawn because 3 &lt; 5. Filled tiles that are skipped count as
        /// replaced.
        /// </summary>
        public void CreateTileTexture(ITile tile) {
            var tileTypeGraphics = _graphics.Biomes.GetFor(tile.Biome).Tiles.GetFor(tile.Type).GetFor(tile.Style);
            if ((!tile.NeighbouringTilesExclusive.Any(neighbouringTile =>
                    _graphics.Biomes.GetFor(neighbouringTile.Biome).Tiles.GetFor(neighbouringTile.Type)
                        .GetFor(neighbouringTile.Style).UndergroundSpriteSortOrder <
                    tileTypeGraphics.UndergroundSpriteSortOrder)
                && !GameSettings.AlwaysRenderUndergroundSprites)
                || tile.HoleState != TileHoleState.Filled) {
                
                // Replace only filled tiles with textures
                if (tile.HoleState == TileHoleState.Filled) {
                    TilesReplacedWithTexture++;
                }
                
                return;
            }

            // This lookup is reached only when a neighbour sorts lower or all textures are forced,
            // so the tile's style never has the lowest sort order unless it was also kept during
            // initialization.
            var tileTextures = _tileTextures[tile.Biome][tile.Type][tile.Style];
            // A style without sprite variants is counted as replaced rather than created.
            if (tileTextures.Count == 0) {
                TilesReplacedWithTexture++;
                return;
            }

            TilesCreated++;

            var originalTile = tileTextures.TakeRandomOne();
            // The sort order chooses which shared tilemap receives the tile, matching how
            // InitializeTileTextures keyed them.
            var key = tileTypeGraphics.UndergroundSpriteSortOrder;
            _tileTextureTilemaps[key].SetTile(tile.Position.ToTilemapPointyTop(), originalTile);
        }

        // This does not need to be smart, because it is only called from within the observer a MainThread
        private void MakeHole(IEnumerable<ITile> tiles) {
            // Clears, for each punched tile, its ground texture and any macro tile covering its
            // position, since macro tiles are stored only at their center cell.
            foreach (var tile in tiles) {
                var tileTypeGraphics =
                    _graphics.Biomes.GetFor(tile.Biome).Tiles.GetFor(tile.Type).GetFor(tile.Style);

                // Remove tile texture, because tile is punched with a new surface
                var key = tileTypeGraphics.UndergroundSpriteSortOrder;
                // TryGetValue is used because no tilemap exists for a sort order whose styles were
                // all skipped.
                if (_tileTextureTilemaps.TryGetValue(key, out var tilemap)) {
                    tilemap.SetTile(tile.Position.ToTilemapPointyTop(), null);
                }
                
                if (_macroTileService.TryGetMacroTile(tile.Position, out var macroTile)) {
                    _macroTilesTilemap.SetTile(macroTile.Center.ToTilemapPointyTop(), null);
                }
            }
        }
        
        /// <summary>
        /// Places nothing when the size has no sprites, the center cell already holds a macro tile,
        /// or any covered cell is not filled.
        /// </summary>
        public void PlaceMacroTile(MacroTile macroTile) {
            var graphicsTiles = _macroTiles[macroTile.Biome][macroTile.TileType][macroTile.Style][macroTile.Size];
            if (graphicsTiles.Count == 0) {
                return;
            }

            var pointyTopPosition = macroTile.Center.ToTilemapPointyTop();
            
            if (_macroTilesTilemap.GetTile(pointyTopPosition) != null) {
                return;
            }

            // Do not render macro tiles on punched tiles
            foreach (var position in macroTile.Size.GetPositions(macroTile.Center)) {
                var tile = _tileService.Get(position);
                if (tile.HoleState != TileHoleState.Filled) {
                    return;
                }
            }

            // SpriteIndex must be within the range of the list for this biome, type, style and
            // size.
            var tileGraphics = graphicsTiles[macroTile.SpriteIndex];
            // Sprites whose name contains "Empty" are never placed, so that cell keeps no macro
            // tile.
            if (tileGraphics.sprite.name.Contains("Empty", StringComparison.InvariantCulture)) {
                return;
            }
            
            _macroTilesTilemap.SetTile(pointyTopPosition, tileGraphics);
        }

        /// <summary>
        /// Erases the tile from the old level's tilemap before drawing at the new level; a new
        /// level of None only erases.
        /// </summary>
        public void UpdateWaterTile(ITile tile, WaterLevel oldLevel) {
            var water = tile.TileWater;
            
            if (oldLevel != WaterLevel.None) {
                _waterTilemaps[oldLevel].SetTile(tile.Position.ToTilemapPointyTop(), null);
            }
            
            if (water.WaterLevel == WaterLevel.None) {
                return;
            }

            // A random variant is chosen each time, so a changed level may show a different
            // sprite.
            var tileGraphics = _waterTiles[tile.Biome][water.WaterLevel].TakeRandomOne();
            _waterTilemaps[water.WaterLevel].SetTile(tile.Position.ToTilemapPointyTop(), tileGraphics);
        }

        /// <summary>
        /// Anchors tiles at the cell origin and scales tile placement through a custom orientation
        /// matrix using PerspectiveEnlargementFlat.
        /// </summary>
        private static void InitializeTilemap(Tilemap tilemap) {
            tilemap.tileAnchor = Vector3.zero;
            tilemap.orientation = Tilemap.Orientation.Custom;
            tilemap.orientationMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
                                        PositionConstants.PerspectiveEnlargementFlat);
        }

        // --- Stats ---
        private int TilesCreated {
            // Setting either counter refreshes the derived inspector stats immediately.
            get => tilesCreated;
            set {
                tilesCreated = value;
                UpdateStats();
            }
        }
        
        private int TilesReplacedWithTexture {
            get => tilesReplacedWithTexture;
            set {
                tilesReplacedWithTexture = value;
                UpdateStats();
            }
        }
        
        /// <summary>
        /// Example: 30 created and 10 replaced give a total of 40 and a ratio of 10/40, shown as
        /// "25%"; it runs only after an increment, so the total is at least 1.
        /// </summary>
        private void UpdateStats() {
            totalNumberOfTiles = tilesCreated + tilesReplacedWithTexture;
            tilesReplacedWithTextureRatio = $"{(float) tilesReplacedWithTexture / totalNumberOfTiles:0%}";
        }
        
        /// <summary>
        /// Inspector-only read-only diagnostics updated through the counter properties.
        /// </summary>
        [Header("Stats")]
        [ReadOnly, SerializeField] private int tilesCreated;
        [ReadOnly, SerializeField] private int tilesReplacedWithTexture;
        [ReadOnly, SerializeField] private string tilesReplacedWithTextureRatio = "0%";
        [ReadOnly, SerializeField] private int totalNumberOfTiles;

        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(TilemapsEntity));
    }
}
