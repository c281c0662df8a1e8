/*
 * Builds and keeps the ground meshes for tiles, grouped by quadrant, with one child mesh object
 * per tile class, biome and style. CreateTileTypeMesh builds all meshes for a tile's quadrant
 * unless that quadrant, or the tile's neighbouring quadrant, already has them. Each mesh keeps a
 * map from tile position to polygon index and a cached vertex-colour array; SetColor edits that
 * array and marks it changed, and ApplyColors writes changed arrays back to their meshes. Once all
 * tiles are placed, punched positions go to NewPunchHole, and destroyed quadrants have their
 * materials, cached entries and objects removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Cysharp.Threading.Tasks;
using NaughtyAttributes;
using RALVALOR.Core;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Extensions;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.GraphicsConfiguration;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UniRx.Toolkit;
using UnityEngine;
using UnityEngine.Tilemaps;
using Zenject;
using Biome = RALVALOR.Core.Models.Tiles.Biome;
using Debug = UnityEngine.Debug;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.Entities.Initializers
{
    public partial class TileTypeMeshesEntity : MonoBehaviour, ITileTypeMeshesEntity, IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(TileTypeMeshesEntity));

        [Inject] private ITileService _tileService;
        [Inject] private Graphics _graphics;
        [Inject] private IMapShapeService _mapShapeService;
        [Inject] private IQuadrantService _quadrantService;

        /// <summary>
        /// First TileType seen for each tile class, used to look up graphics.
        /// </summary>
        private readonly IDictionary<Type, TileType> _tileTypes = new Dictionary<Type, TileType>();

        /// <summary>
        /// For each tile class and (quadrant, biome, style) key, maps a tile position to its
        /// polygon index in that key's mesh; SetColor reads index n as vertex colours 6n to 6n+5.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, IDictionary<Position, int>>>
            _meshIndexes =
                new Dictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, IDictionary<Position, int>>>();

        private readonly IDictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, Mesh>>
            _meshes = new Dictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, Mesh>>();

        /// <summary>
        /// Cached colour arrays per mesh key; SetColor edits these in place and ApplyColors assigns
        /// them back to the mesh.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, Color[]>>
            _meshColors = new Dictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, Color[]>>();

        /// <summary>
        /// Changed flags per mesh key, created lazily by SetColor; ApplyColors only pushes keys
        /// whose flag is true.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, bool>> _meshColorsChanged =
            new Dictionary<Type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, bool>>();

        /// <summary>
        /// The instanced material of every created mesh renderer, exposed through Materials and
        /// pruned when a quadrant is destroyed.
        /// </summary>
        private readonly IList<Material> _materials = new List<Material>();
        /// <summary>
        /// One parent object per built quadrant; a key here is what MeshExists treats as "meshes
        /// already built".
        /// </summary>
        private readonly IDictionary<QuadrantId, GameObject> _quadrantGameObjects = new Dictionary<QuadrantId, GameObject>();

        public void Initialize()
        {
            // Main-thread observation is needed because the handlers create and destroy Unity
            // objects.
            _tileService.OnAllTilesPlacedAObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => InitializeTilesMeshes())
                .AddToScene();
        }
        
        /// <summary>
        /// Punch and destroy handling only starts after every tile has been placed, so the meshes
        /// and index maps they touch can exist.
        /// </summary>
        private void InitializeTilesMeshes()
        {
            InitializeTilePunching();
            InitializeQuadrantDestroying();
        }

        private void InitializeTilePunching()
        {
            _tileService.OnTilesPunchedAObservable()
                .SmartObserveOnMainThread()
                .Subscribe(punchedPositions => NewPunchHole(punchedPositions.ToHashSet()))
                .AddTo(this);
        }

        private void InitializeQuadrantDestroying()
        {
            _quadrantService.OnAnyQuadrantChangedAsObservable()
                .SmartObserveOnMainThread()
                .Where(quadrant => quadrant.Status == QuadrantStatus.Destroyed)
                .Select(quadrant => quadrant.Id)
                .Subscribe(DestroyQuadrant)
                .AddToScene();
        }
        
        public IEnumerable<Material> Materials => _materials;

        /// <summary>
        /// A tile whose neighbouring quadrant is already built is skipped, because CreateMesh for
        /// that quadrant also took in tiles whose neighbouring quadrant it is, so this tile's
        /// geometry already exists there.
        /// </summary>
        public void CreateTileTypeMesh(ITile tile)
        {
            if (MeshExists(tile.QuadrantId)) return;

            var neighbouringQuadrantId = GetNeighbouringQuadrant(tile);
            if (neighbouringQuadrantId != null && MeshExists(neighbouringQuadrantId.Value)) return;
            
            CreateMeshes(tile.QuadrantId);
        }

        private void CreateMeshes(QuadrantId quadrantId)
        {
            GameObject quadrantGameObject = new GameObject(quadrantId.ToString())
            {
                transform = { parent = transform }
            };
            // Add throws on a duplicate id; the MeshExists check in CreateTileTypeMesh is what
            // keeps a quadrant from being built twice.
            _quadrantGameObjects.Add(quadrantId, quadrantGameObject);

            // Each tile class is built separately; a class with no tiles in this quadrant creates
            // no mesh object.
            CreateMesh<ForestTile>(quadrantGameObject, quadrantId);
            CreateMesh<PlainTile>(quadrantGameObject, quadrantId);
            CreateMesh<RockTile>(quadrantGameObject, quadrantId);
            CreateMesh<MushroomSwampTile>(quadrantGameObject, quadrantId);
            CreateMesh<PoppyFieldTile>(quadrantGameObject, quadrantId);
            CreateMesh<ToadPondTile>(quadrantGameObject, quadrantId);
            CreateMesh<CopperOreTile>(quadrantGameObject, quadrantId);
        }

        private QuadrantId? GetNeighbouringQuadrant(ITile tile)
            => _mapShapeService.Shape.GetNeighbouringQuadrant(tile.Position);

        private bool MeshExists(QuadrantId quadrantId)
            => _quadrantGameObjects.ContainsKey(quadrantId);
        
        private void CreateMesh<T>(GameObject parentGameObject, QuadrantId quadrantId)
            where T : ITile
        {
            // Per-class index, mesh and colour maps are made on first use; the changed-flag map is
            // made in SetColor instead.
            if (!_meshIndexes.ContainsKey(typeof(T)))
            {
                _meshIndexes.Add(typeof(T), new Dictionary<Tuple<QuadrantId, Biome, TileStyle>, IDictionary<Position, int>>());
                _meshes.Add(typeof(T), new Dictionary<Tuple<QuadrantId, Biome, TileStyle>, Mesh>());
                _meshColors.Add(typeof(T), new Dictionary<Tuple<QuadrantId, Biome, TileStyle>, Color[]>());
            }
            
            // Takes tiles in this quadrant plus tiles whose neighbouring quadrant is this one,
            // then groups them so each biome and style pair gets its own mesh and texture.
            IEnumerable<IGrouping<Tuple<Biome, TileStyle>, T>> tileGroupsByType = _tileService.GetTilesOfType<T>()
                .Where(tile => tile.QuadrantId == quadrantId 
                               || GetNeighbouringQuadrant(tile) == quadrantId)
                .GroupBy(key => Tuple.Create(key.Biome, key.Style));
            
            foreach (IGrouping<Tuple<Biome, TileStyle>, T> tilesByType in tileGroupsByType)
            {
                (Biome biome, TileStyle style) = tilesByType.Key;
                Tuple<QuadrantId, Biome, TileStyle> key = Tuple.Create(quadrantId, biome, style);
                // The key holds the quadrant id, so each key is added only once per quadrant
                // build.
                _meshIndexes[typeof(T)].Add(key, new Dictionary<Position, int>());

                var index = 0;
                // Only tiles with no hole get polygons. The index is counted inside Select and
                // forced in order by ToArray, so indexes match polygon order. Example: P1 (no
                // hole), P2 (holed), P3 (no hole) gives P1 → 0 and P3 → 1, and P2 has no entry, so
                // SetColor must not be called for it.
                Vector3[][] corners = tilesByType
                    .Where(tile => tile.HoleState == TileHoleState.None)
                    .Select(tile =>
                    {
                        Position position = tile.Position;
                        _meshIndexes[typeof(T)][key].Add(position, index);
                        index++;
                        return position.ToCorners();
                    })
                    .ToArray();
                
                // First is taken from the whole group, holed tiles included, so a group whose
                // tiles all have holes still yields a type and an empty mesh.
                T firstTile = tilesByType.First();
                if (!_tileTypes.ContainsKey(typeof(T)))
                {
                    _tileTypes.Add(typeof(T), firstTile.Type);
                }
                
                TileTypeGraphics tileTypeGraphics = _graphics.Biomes.GetFor(biome).Tiles.GetFor(firstTile.Type).GetFor(style);

                var meshGameObject = new GameObject($"{typeof(T).Name}-{biome}-{style}")
                {
                    isStatic = true
                };
                // Polygons start white, so the cached colour array starts all white.
                meshGameObject.DrawPolygons(corners, Color.white,
                    SortingLayerId.GroundTexture, MaterialId.Tiles, -1);
                meshGameObject.SetParent(parentGameObject);

                MeshRenderer meshRenderer = meshGameObject.GetComponent<MeshRenderer>();
                meshRenderer.SetMainTextureOnMaterial(tileTypeGraphics.MeshTexture);
                // Reading renderer.material gives that renderer its own material instance; storing
                // it lets Materials reach the instances actually rendered.
                _materials.Add(meshRenderer.material);

                // MeshFilter.mesh likewise gives this object its own mesh, and the stored
                // reference is the one later recoloured.
                Mesh mesh = meshGameObject.GetComponent<MeshFilter>().mesh;
                _meshes[typeof(T)].Add(key,  mesh);
                // Mesh.colors returns a copy, so edits to this cached array show only once
                // ApplyColors assigns it back.
                Color[] colors = mesh.colors;
                _meshColors[typeof(T)].Add(key, colors);
            }
        }

        /// <summary>
        /// Recolours one tile by writing six consecutive vertex colours. Example: index 3 writes
        /// colors[18] to colors[23]. The key and position must exist in the index map, or the
        /// lookup throws. The mesh is not touched here; the key is only flagged for ApplyColors.
        /// </summary>
        private void SetColor(Type type, QuadrantId quadrantId, Biome biome, TileStyle style, Position position, Color color)
        {
            Tuple<QuadrantId, Biome, TileStyle> key = Tuple.Create(quadrantId, biome, style);
            
            int index = _meshIndexes[type][key][position];
            Color[] colors = _meshColors[type][key];
            for (var i = 0; i < 6; i++)
            {
                colors[i + index * 6] = color;
            }
            
            if (!_meshColorsChanged.ContainsKey(type))
            {
                _meshColorsChanged.Add(type, new Dictionary<Tuple<QuadrantId, Biome, TileStyle>, bool>());
            }
            if (!_meshColorsChanged[type].ContainsKey(key))
            {
                _meshColorsChanged[type].Add(key, false);
            }
            if (!_meshColorsChanged[type][key])
            {
                _meshColorsChanged[type][key] = true;
            }
        }

        /// <summary>
        /// Assigns every flagged colour array to its mesh in one pass, so many SetColor calls cost
        /// one upload per mesh.
        /// </summary>
        private void ApplyColors()
        {
            foreach ((Type type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, bool> meshChanged) in _meshColorsChanged)
            {
                foreach (KeyValuePair<Tuple<QuadrantId, Biome, TileStyle>, bool> changed in meshChanged)
                {
                    (Tuple<QuadrantId, Biome, TileStyle> meshIndex, bool isChanged) = changed;
                    if (isChanged)
                    {
                        Mesh mesh = _meshes[type][meshIndex];
                        Color[] colors = _meshColors[type][meshIndex];
                        ApplyColor(mesh, colors);
                    }
                }
            }
        }
        
        private void ApplyColor(Mesh mesh, Color[] colors)
        {
            // Assigning replaces the mesh's whole colour array; its length must match the vertex
            // count.
            mesh.colors = colors;
        }

        private void DestroyQuadrant(QuadrantId quadrantId)
        {
            // Unknown or already destroyed quadrant ids are ignored.
            if (_quadrantGameObjects.TryGetValue(quadrantId, out GameObject quadrantGameObject))
            {
                foreach (MeshRenderer meshRenderer in quadrantGameObject.GetComponentsInChildren<MeshRenderer>())
                {
                    // Materials are removed by reference, matching the instances added in
                    // CreateMesh.
                    _materials.Remove(meshRenderer.material);
                }
                
                foreach (IDictionary<Tuple<QuadrantId, Biome, TileStyle>, IDictionary<Position, int>> meshIndex in _meshIndexes.Values)
                {
                    // Clears every cached entry whose key belongs to this quadrant, across all
                    // tile classes, so no later lookup reaches a destroyed mesh.
                    meshIndex.RemoveAll(key => key.Item1 == quadrantId);
                }
                foreach (IDictionary<Tuple<QuadrantId, Biome, TileStyle>, Mesh> mesh in _meshes.Values)
                {
                    mesh.RemoveAll(key => key.Item1 == quadrantId);
                }
                foreach (IDictionary<Tuple<QuadrantId, Biome, TileStyle>, Color[]> meshColor in _meshColors.Values)
                {
                    meshColor.RemoveAll(key => key.Item1 == quadrantId);
                }
                foreach (IDictionary<Tuple<QuadrantId, Biome, TileStyle>, bool> meshColorChanged in _meshColorsChanged.Values)
                {
                    meshColorChanged.RemoveAll(key => key.Item1 == quadrantId);
                }
                // Removing the id also lets CreateTileTypeMesh build this quadrant again later.
                Destroy(quadrantGameObject);
                _quadrantGameObjects.Remove(quadrantId);
            }
        }
    }
}
