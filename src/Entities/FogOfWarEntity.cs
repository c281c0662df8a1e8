/*
 * Draws the fog of war as two tile meshes, a hidden layer and an explored layer, each with child
 * extension and fade meshes that soften its border, and recolours tiles as the tile exploration
 * service reports status changes. Initialize subscribes to the service, and once exploration is
 * ready InitializeMesh builds the meshes as a coroutine queued on the async loading service.
 * Update does nothing until that finishes. Change events are queued by the subscription and
 * consumed each frame: plain changes are applied at once, animated uncovers are revealed gradually
 * in shuffled order, and dirty flags trigger recalculation of the fading edges. Colour writes go
 * into cached arrays and reach the meshes only through ApplyColors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.FogOfWar;
using RALVALOR.Game.Loading;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities
{
    public class FogOfWarEntity : MonoBehaviour, IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(FogOfWarEntity));
        
        /// <summary>
        /// animationDelay is the pause, measured against Time.time, between the first animated
        /// uncover arriving and the reveal starting. elementsToAnimatePerSecond sets how many
        /// queued tiles are revealed per second after that.
        /// </summary>
        [Header("Sector uncover animation")]
        [SerializeField] private float animationDelay = 2f;
        [SerializeField] private int elementsToAnimatePerSecond = 100;
        
        /// <summary>
        /// These widths are handed to FadingEdgeCalculator for the hidden border and the explored
        /// border respectively.
        /// </summary>
        [Header("Fading Edge")]
        [SerializeField] private float hiddenFadingEdgeWidth = 1;
        [SerializeField] private float exploredFadingEdgeFadeWidth = 1;
        
        [Header("Additional positions")]
        [SerializeField] private int additionalFogOfWarRadius = 15;

        [SerializeField] private MaterialId hiddenMaterial;
        /// <summary>
        /// Paints hidden tiles and the hidden edge extension, while the explored layer uses
        /// Color.white.
        /// </summary>
        [SerializeField] private Color hiddenColor;

        [Inject] private readonly ITileExplorationService _tileExplorationService = default!;
        [Inject] private readonly IAsyncLoadingService _asyncLoadingService = default!;
        
        /// <summary>
        /// Maps each position in AllPositions to its polygon's order in both meshes. SetColor
        /// writes six consecutive colour entries starting at index * 6, and a position missing from
        /// this map makes its dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Position, int> _indexes = new Dictionary<Position, int>();
        /// <summary>
        /// Non-animated changes, each applied once on the next frame and then cleared.
        /// </summary>
        private readonly List<ExplorationStatusChangedResult> _updateColorsList = new();
        /// <summary>
        /// Animated uncovers waiting to be revealed. Entries are inserted at random slots but taken
        /// from the front, so the reveal order is scattered.
        /// </summary>
        private readonly List<ExplorationStatusChangedResult> _explorationStack = new();

        private Mesh _hiddenMesh = default!;
        private Mesh _hiddenFadingEdgeExtensionMesh = default!;
        private Mesh _hiddenFadingEdgeFadeMesh = default!;

        private Mesh _exploredMesh = default!;
        private Mesh _exploredFadingEdgeExtensionMesh = default!;
        private Mesh _exploredFadingEdgeFadeMesh = default!;

        /// <summary>
        /// Null while no reveal is pending; otherwise it holds the Time.time after which revealing
        /// may begin.
        /// </summary>
        private float? _startAnimationTime;
        /// <summary>
        /// Fraction of a tile owed from earlier frames, carried over so that non-integer per-frame
        /// budgets still add up over time.
        /// </summary>
        private float _explorationStackRemainder;

        /// <summary>
        /// Dirty flags set by the exploration subscription and at the end of InitializeMesh. The
        /// redraw methods clear them.
        /// </summary>
        private bool _redrawHiddenFadingEdge;
        private bool _redrawHiddenPositions;
        private bool _redrawExploredFadingEdge;
        
        /// <summary>
        /// Keeps Update idle until every mesh and colour array exists. Until then, incoming events
        /// still pile up in the lists and flags.
        /// </summary>
        private bool _meshInitialized;

        /// <summary>
        /// Working copies of the mesh colours. Each paired Changed flag is set whenever the
        /// matching property is read, and ApplyColors uploads only the flagged arrays.
        /// </summary>
        private Color[] _exploredMeshColors = default!;
        private bool _exploredMeshColorsChanged;
        private Color[] _hiddenMeshColors = default!;
        private bool _hiddenMeshColorsChanged;

        /// <summary>
        /// Positions the explored fade covered on the previous redraw. They are used to restore
        /// white to tiles that leave the edge and to stop the reveal animation overwriting tiles on
        /// the edge.
        /// </summary>
        private ISet<Position> _lastExploredFadingEdgePositions = new HashSet<Position>();

        public void Initialize()
        {
            _tileExplorationService.OnExplorationReadyAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ =>
                {
                    // Mesh building is queued as a coroutine that yields between steps rather than
                    // being run inline here.
                    _asyncLoadingService.Enqueue(InitializeMesh());
                })
                .AddToScene();

            _tileExplorationService.OnPositionExploredAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(result =>
                {
                    // Animated uncovers go into the shuffled reveal queue; every other change goes
                    // to the list that UpdateColors applies in full on the next frame.
                    if (result.AnimateUncover)
                    {
                        // Inserting at a random index instead of appending is what scatters the
                        // reveal order.
                        _explorationStack.Insert(Random.NonDeterministicRange(0, _explorationStack.Count), result);
                    }
                    else
                    {
                        _updateColorsList.Add(result);
                    }

                    // A tile leaving Hidden can change which hidden tiles border explored or
                    // visible ones, so the hidden edge is recomputed. A tile entering Hidden
                    // additionally forces a repaint of every hidden tile. The explored edge is
                    // recomputed on every change.
                    if (result.From == TileExplorationStatus.Hidden)
                    {
                        _redrawHiddenFadingEdge = true;
                    }

                    if (result.To == TileExplorationStatus.Hidden)
                    {
                        _redrawHiddenPositions = true;
                    }
                    
                    _redrawExploredFadingEdge = true;
                })
                .AddToScene();
        }

        /// <summary>
        /// Order matters here: plain colour updates and the reveal animation run first. The edge
        /// redraws run last, so the clear colour they give edge tiles overrides those earlier
        /// writes within the same frame.
        /// </summary>
        private void Update()
        {
            if (!_meshInitialized)
            {
                return;
            }

            UpdateColors();
            AnimateExploration();
            RedrawHiddenFadingEdge();
            RedrawExploredFadingEdge();
        }

        private void UpdateColors()
        {
            if (_updateColorsList.Count == 0)
            {
                return;
            }
            
            var stopwatch = Stopwatch.StartNew();

            foreach (var result in _updateColorsList)
            {
                SetColor(result.Position, result.To);
            }

            ApplyColors();

            stopwatch.Stop();
            
            // Clearing only after applying means each queued change is written exactly once.
            _updateColorsList.Clear();
        }

        private void AnimateExploration()
        {
            // An empty queue resets the timer, so the next batch waits the full animationDelay
            // again.
            if (_explorationStack.Count == 0)
            {
                _startAnimationTime = null;
                return;
            }

            if (_startAnimationTime == null)
            {
                // The first frame with pending entries only arms the timer; nothing is revealed
                // until Time.time passes it.
                _startAnimationTime = Time.time + animationDelay;
                return;
            }

            if (Time.time > _startAnimationTime)
            {
                // Budget for this frame plus the carried fraction. At 100 per second and 0.016 s
                // this is 1.6; with 0.6 carried it becomes 2.2, so two tiles are revealed and 0.2
                // is carried forward.
                var elementsToAnimate = (elementsToAnimatePerSecond * Time.deltaTime) + _explorationStackRemainder;
                _explorationStackRemainder = elementsToAnimate % 1;
                for (int i = Mathf.FloorToInt(elementsToAnimate); _explorationStack.Count > 0 && i > 0; i--)
                {
                    var entry = _explorationStack[0];
                    // A tile turning Explored that sits on the current explored edge is not
                    // written, so the edge's clear colour is not overwritten with white. The entry
                    // is still removed from the queue.
                    if (entry.To != TileExplorationStatus.Explored ||
                        !_lastExploredFadingEdgePositions.Contains(entry.Position))
                    {
                        SetColor(entry.Position, entry.To);
                    }
                    _explorationStack.RemoveAt(0);
                }
                
                // Runs even when no entry was taken this frame; ApplyColors uploads nothing unless
                // an array was touched.
                ApplyColors();
            }
        }

        /// <summary>
        /// Recomputes the border between hidden tiles and explored or visible ones. Hidden-mesh
        /// tiles in the calculator's positions are made clear, and the calculator's extension and
        /// fade geometry is drawn in their place.
        /// </summary>
        private void RedrawHiddenFadingEdge()
        {
            if (!_redrawHiddenFadingEdge)
            {
                return;
            }

            var stopwatch = Stopwatch.StartNew();

            var calculator = new FadingEdgeCalculator(
                _tileExplorationService.HiddenPositionsNextToExploredOrVisible,
                neighbour => _tileExplorationService.ExploredPositions.Contains(neighbour) || _tileExplorationService.VisiblePositions.Contains(neighbour), 
                hiddenColor, 
                hiddenFadingEdgeWidth
            );

            calculator.Calculate();

            // The full repaint of hidden tiles runs only after some tile became Hidden. It comes
            // before the edge clearing so that edge tiles still end up clear.
            if (_redrawHiddenPositions)
            {
                foreach (var position in _tileExplorationService.HiddenPositions)
                {
                    SetColor(HiddenMeshColors, position, hiddenColor);
                }
            }

            foreach (var position in calculator.Positions)
            {
                SetColor(HiddenMeshColors, position, Color.clear);
            }

            ApplyColors();
            
            // The extension mesh is given a one-element colour array of hiddenColor; the fade mesh
            // gets the calculator's per-vertex fade colours.
            _hiddenFadingEdgeExtensionMesh.UpdateMesh(calculator.ExtensionVertices, new[] { hiddenColor});
            _hiddenFadingEdgeFadeMesh.UpdateMesh(calculator.FadeVertices, calculator.FadeColors.ToArray());

            _redrawHiddenFadingEdge = false;
            _redrawHiddenPositions = false;

            Logger.LogDebug($"Redrawing hidden fading edge done in {stopwatch.ElapsedMilliseconds}ms");
        }
        
        /// <summary>
        /// Recomputes the explored layer's border. Its neighbour test counts only visible tiles, so
        /// hidden and explored tiles bordering visible ones form the edge.
        /// </summary>
        private void RedrawExploredFadingEdge()
        {
            if (!_redrawExploredFadingEdge)
            {
                return;
            }

            var stopwatch = Stopwatch.StartNew();

            var calculator = new FadingEdgeCalculator(
                _tileExplorationService.HiddenOrExploredPositionsNextToVisible,
                neighbour => _tileExplorationService.VisiblePositions.Contains(neighbour), 
                Color.white, exploredFadingEdgeFadeWidth
            );

            calculator.Calculate();

            // Tiles that were on the last edge, are not on the new edge and are not visible are
            // restored to white. Visible tiles stay clear.
            foreach (var position in _lastExploredFadingEdgePositions)
            {
                if (!calculator.Positions.Contains(position) && !_tileExplorationService.VisiblePositions.Contains(position))
                {
                    SetColor(ExploredMeshColors, position, Color.white);
                }
            }

            foreach (var position in calculator.Positions)
            {
                SetColor(ExploredMeshColors, position, Color.clear);
            }

            ApplyColors();
            
            // Unlike the hidden extension mesh, this call passes no colour array.
            _exploredFadingEdgeExtensionMesh.UpdateMesh(calculator.ExtensionVertices);
            _exploredFadingEdgeFadeMesh.UpdateMesh(calculator.FadeVertices, calculator.FadeColors.ToArray());

            _redrawExploredFadingEdge = false;

            // The new edge is kept both for the next redraw and for the skip test in
            // AnimateExploration.
            _lastExploredFadingEdgePositions = calculator.Positions;

            stopwatch.Stop();
            Logger.LogDebug($"Redrawing explored fading edge done in {stopwatch.ElapsedMilliseconds}ms");
        }

        /// <summary>
        /// Builds the six meshes and seeds their colours, yielding null after each step so the work
        /// is spread over several coroutine steps.
        /// </summary>
        private IEnumerator InitializeMesh()
        {
            var stopwatch = Stopwatch.StartNew();

            var vertices = new List<Vector3[]>();
            var index = 0;
            foreach (var position in _tileExplorationService.AllPositions)
            {
                // Polygons are added in the order of AllPositions, and each one's order number is
                // stored in _indexes. The colour array layout depends on this order.
                vertices.Add(position.ToCorners()); 
                _indexes.Add(position, index);
                index++;
            }
            yield return null;
 
            // Extra positions are appended after every indexed position, so their polygons lie
            // beyond the last indexed slot.
            foreach (var position in _tileExplorationService.AllPositions.ExpandExclusive(additionalFogOfWarRadius))
            {
                vertices.Add(position.ToCorners());
            }
            yield return null;

            var hiddenMeshGameObject = new GameObject("hidden");
            hiddenMeshGameObject.SetParent(gameObject);
            hiddenMeshGameObject.DrawPolygons(vertices, hiddenColor, SortingLayerId.FogOfWar, hiddenMaterial, 10);
            _hiddenMesh = hiddenMeshGameObject.GetComponent<MeshFilter>().mesh;
            // The mesh's colours are read into the working array. Later writes go there and reach
            // the mesh only through ApplyColors.
            _hiddenMeshColors = _hiddenMesh.colors;
            yield return null;

            var extensionMesh = new GameObject("extension");
            extensionMesh.SetParent(hiddenMeshGameObject);
            // The edge meshes start empty and are filled by the first edge redraw.
            extensionMesh.DrawPolygons(Array.Empty<Vector3[]>(), Array.Empty<Color>(), SortingLayerId.FogOfWar, hiddenMaterial, 10);
            _hiddenFadingEdgeExtensionMesh = extensionMesh.GetComponent<MeshFilter>().mesh;
            yield return null;

            var fadeMeshGameObject = new GameObject("fade");
            fadeMeshGameObject.SetParent(hiddenMeshGameObject);
            fadeMeshGameObject.DrawPolygons(Array.Empty<Vector3[]>(), Array.Empty<Color>(), SortingLayerId.FogOfWar, hiddenMaterial, 11);
            _hiddenFadingEdgeFadeMesh = fadeMeshGameObject.GetComponent<MeshFilter>().mesh;
            yield return null;
            
            var exploredMeshGameObject = new GameObject("explored");
            exploredMeshGameObject.SetParent(gameObject);
            exploredMeshGameObject.DrawPolygons(vertices, Color.white, SortingLayerId.FogOfWar, MaterialId.FogOfWarExplored, 8);
            _exploredMesh = exploredMeshGameObject.GetComponent<MeshFilter>().mesh;
            _exploredMeshColors = _exploredMesh.colors;
            yield return null;
            
            var exploredExtensionMesh = new GameObject("extension");
            exploredExtensionMesh.SetParent(exploredMeshGameObject);
            exploredExtensionMesh.DrawPolygons(Array.Empty<Vector3[]>(), Array.Empty<Color>(), SortingLayerId.FogOfWar, MaterialId.FogOfWarExplored, 5);
            _exploredFadingEdgeExtensionMesh = exploredExtensionMesh.GetComponent<MeshFilter>().mesh;
            yield return null;

            var exploredFadeMeshGameObject = new GameObject("fade");
            exploredFadeMeshGameObject.SetParent(exploredMeshGameObject);
            exploredFadeMeshGameObject.DrawPolygons(Array.Empty<Vector3[]>(), Array.Empty<Color>(), SortingLayerId.FogOfWar, MaterialId.FogOfWarExplored, 4);
            _exploredFadingEdgeFadeMesh = exploredFadeMeshGameObject.GetComponent<MeshFilter>().mesh;
            yield return null;

            // Seeds colours from the current state. Tiles that are still hidden keep hiddenColor
            // on the hidden layer and white on the explored layer, as drawn.
            foreach (var position in _tileExplorationService.ExploredPositions)
            {
                SetColor(position, TileExplorationStatus.Explored);
            }
            yield return null;
            
            foreach (var position in _tileExplorationService.VisiblePositions)
            {
                SetColor(position, TileExplorationStatus.Visible);
            }
            yield return null;

            ApplyColors();

            // Only from here does Update do work, and both edges are forced to redraw on its first
            // pass.
            _meshInitialized = true;
            _redrawHiddenFadingEdge = true;
            _redrawExploredFadingEdge = true;
            
            stopwatch.Stop();
        }

        /// <summary>
        /// Maps a status onto both layers. Hidden shows hiddenColor over a white explored layer,
        /// Explored clears the hidden layer and leaves white, and Visible clears both layers.
        /// </summary>
        private void SetColor(Position position, TileExplorationStatus status)
        {
            SetColor(HiddenMeshColors, position, status switch
            {
                TileExplorationStatus.Hidden => hiddenColor,
                TileExplorationStatus.Explored => Color.clear,
                TileExplorationStatus.Visible => Color.clear,
                _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
            });

            SetColor(ExploredMeshColors, position, status switch
            {
                TileExplorationStatus.Hidden => Color.white,
                TileExplorationStatus.Explored => Color.white,
                TileExplorationStatus.Visible => Color.clear,
                _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
            });
        }

        /// <summary>
        /// Each polygon owns six colour entries, so position index 3 writes entries 18 through 23.
        /// </summary>
        private void SetColor(Color[] colors, Position position, Color color)
        {
            var index = _indexes[position];
            for (int i = 0; i < 6; i++)
            {
                colors[i + index * 6] = color;
            }
        }

        /// <summary>
        /// Reading this property is what marks the array dirty, so writes must go through it rather
        /// than the field for ApplyColors to upload them.
        /// </summary>
        private Color[] ExploredMeshColors
        {
            get
            {
                _exploredMeshColorsChanged = true;
                return _exploredMeshColors;
            }
        }

        private Color[] HiddenMeshColors
        {
            get
            {
                _hiddenMeshColorsChanged = true;
                return _hiddenMeshColors;
            }
        }

        /// <summary>
        /// Uploads only the arrays flagged as changed, then clears their flags.
        /// </summary>
        private void ApplyColors()
        {
            if (_exploredMeshColorsChanged)
            {
                _exploredMesh.colors = _exploredMeshColors;
                _exploredMeshColorsChanged = false;
            }

            if (_hiddenMeshColorsChanged)
            {
                _hiddenMesh.colors = _hiddenMeshColors;
                _hiddenMeshColorsChanged = false;
            }
        }
    }
}
