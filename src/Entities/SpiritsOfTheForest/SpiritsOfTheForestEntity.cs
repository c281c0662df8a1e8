/*
 * Plays wisp and mist particles over the explored forest tiles of one quadrant that still have
 * trees. The tile set comes from Initialize; Start then records the particle systems' original
 * emission values, builds an emitter mesh with one vertex per qualifying tile, scales emission by
 * that tile count, and subscribes to exploration, tree-count and time-of-day changes. Tree and
 * exploration events only set a flag, and Update rebuilds the mesh and emissions at most once per
 * frame. Time of day starts the particles at dawn or noon and stops them at dusk or night.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity.Particles;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.Entities.SpiritsOfTheForest
{
    public class SpiritsOfTheForestEntity : MonoBehaviour
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SpiritsOfTheForestEntity));
        
        [Header("Particle systems")]
        [SerializeField] private ParticleSystem wispsParticleSystem;
        [SerializeField] private ParticleSystem mistParticleSystem;
        
        [Header("Options")] 
        [SerializeField] private float wispEmissionMultiplierPerTile;
        [SerializeField] private float mistEmissionMultiplierPerTile;
        
        /// <summary>
        /// Copied into a set in Initialize, which must run before Start because Start reads it at
        /// once.
        /// </summary>
        private ISet<ITile> _forestTiles;
        
        private Mesh _mesh;
        /// <summary>
        /// Number of tiles in the current mesh; all emission scaling multiplies by it.
        /// </summary>
        private int _meshTileCount;
        private float _originalMistEmissionRate;
        /// <summary>
        /// Burst index to its original count, kept so each rebuild scales from the configured value
        /// instead of the last scaled one.
        /// </summary>
        private IDictionary<int, float> _originalWispBurstCounts;

        private bool _shouldRegenerateMesh;
        private bool _isParticlesPlaying;
        
        [Inject] private ISunlightService _sunlightService;
        
        public void Initialize(IEnumerable<ITile> forestTiles)
        {
            _forestTiles = new HashSet<ITile>(forestTiles);
        }

        private void Start()
        {
            // Must come before CreateMesh, which overwrites the emission values this reads.
            GetInitialParticleEmissions();
            CreateMesh();
            SubscribeToExplorationChange();
            SubscribeToTimeChange();
        }
        
        private void Update()
        {
            // Changes that arrive in the same frame are merged into one rebuild here.
            if (_shouldRegenerateMesh)
            {
                _shouldRegenerateMesh = false;
                CreateMesh();
            }
        }

        private void CreateMesh()
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            var meshTiles = GetTilesForMesh();
            SetMeshTiles(meshTiles);
            UpdateParticleSystems();
            
            stopwatch.Stop();
            Logger.LogDebug($"Created mesh in {stopwatch.ElapsedMilliseconds}ms");
        }

        /// <summary>
        /// Keeps explored tiles with at least one tree. The returned query is lazy, so
        /// _meshTileCount is filled only while the result is enumerated, not when this method
        /// returns.
        /// </summary>
        private IEnumerable<ITile> GetTilesForMesh()
        {
            _meshTileCount = 0;
            return _forestTiles.Where(tile =>
            {
                if (tile.IsExplored && tile.Resources.Trees.Count > 0)
                {
                    _meshTileCount++;
                    return true;
                }
                
                return false;
            });
        }

        private void SetMeshTiles(IEnumerable<ITile> meshTiles)
        {
            // Each tile position becomes a single vertex of the emitter mesh.
            var mesh = meshTiles
                .Select(tile => tile.Position)
                .Select(position => new[] { position.ToVector3() })
                .ToMesh();
            
            // If no positions are given, insert a dummy vector. It's supposed to be invisible but able to allocate memory for the mesh.
            if (_meshTileCount == 0)
            {
                mesh.vertices = new[] { Vector3.zero };
            }

            _mesh = mesh;
        }
        
        private void GetInitialParticleEmissions()
        {
            // Only the constant part of the rate is read and later replaced.
            _originalMistEmissionRate = mistParticleSystem.emission.rateOverTime.constant;

            _originalWispBurstCounts = new Dictionary<int, float>();

            for (var i = 0; i < wispsParticleSystem.emission.burstCount; i++)
            {
                var burstCount = wispsParticleSystem.emission.GetBurst(i).count.constant;
                _originalWispBurstCounts.Add(i, burstCount);
            }
        }

        /// <summary>
        /// The mesh is assigned before emissions are scaled, so both follow the same tile count.
        /// </summary>
        private void UpdateParticleSystems()
        {
            UpdateParticleSystemMeshes();
            UpdateParticleSystemEmissions();
        }

        private void UpdateParticleSystemMeshes()
        {
            wispsParticleSystem.SetMesh(_mesh);
            mistParticleSystem.SetMesh(_mesh);
        }

        /// <summary>
        /// Rate equals original times tile count times per-tile multiplier: an original rate of 5,
        /// 4 tiles and a multiplier of 0.5 give 10, and 0 tiles give 0.
        /// </summary>
        private void UpdateParticleSystemEmissions()
        {
            // Update mist particles
            var emissionRateOverTime = _originalMistEmissionRate * (_meshTileCount * mistEmissionMultiplierPerTile);
            mistParticleSystem.SetEmissionRateOverTime(emissionRateOverTime);
            
            // Update wisp particles
            foreach (var (index, count) in _originalWispBurstCounts)
            {
                // GetBurst returns a copy, so the changed burst must be written back with SetBurst
                // to take effect.
                var burst = wispsParticleSystem.emission.GetBurst(index);
                var newCount = count * (_meshTileCount * wispEmissionMultiplierPerTile );
                burst.count = newCount;
                
                wispsParticleSystem.emission.SetBurst(index, burst);
            }
        }

        private void StartParticleSystems()
        {
            _isParticlesPlaying = true;

            wispsParticleSystem.Play();
            mistParticleSystem.Play();
        }
        
        private void StopParticleSystems()
        {
            _isParticlesPlaying = false;

            wispsParticleSystem.Stop();
            mistParticleSystem.Stop();
        }

        /// <summary>
        /// Explored tiles are watched for tree changes at once; unexplored ones are watched for an
        /// exploration status change first, which then adds the tree watch.
        /// </summary>
        private void SubscribeToExplorationChange()
        {
            _forestTiles
                .Where(tile => tile.IsExplored)
                .ForEach(tile => SubscribeToResourceChange(tile.Resources.Trees));

            _forestTiles
                .Where(tile => !tile.IsExplored)
                .ForEach(tile =>
                {
                    tile.Exploration.OnStatusChangedAsObservable()
                        .Subscribe(_ => OnTileExplored(tile))
                        .AddTo(this);
                });
        }

        private void SubscribeToResourceChange(IHarvestableResources resources)
        {
            resources.OnCountChangedAsObservable()
                .Subscribe(change =>
                {
                    // Only crossings of zero change which tiles qualify, so 3 to 2 trees does
                    // nothing while 1 to 0 or 0 to 1 marks a rebuild.
                    if ((change.OldCount == 0 && change.NewCount > 0) || (change.OldCount > 0 && change.NewCount == 0))
                    {
                        MarkForMeshRegeneration();
                    }
                })
                .AddTo(this);
        }

        private void OnTileExplored(ITile tile)
        {
            SubscribeToResourceChange(tile.Resources.Trees);
            
            // A newly explored tile that already has trees joins the mesh now, since no count
            // change may follow.
            if (tile.Resources.Trees.Count > 0)
            {
                MarkForMeshRegeneration();
            }    
        }
        
        private void MarkForMeshRegeneration()
        {
            _shouldRegenerateMesh = true;
        }

        private void SubscribeToTimeChange()
        {
            // With the flag true, the first Dawn or Noon does not call Play, while the first Dusk
            // or Night does call Stop.
            _isParticlesPlaying = true; // Too make the check in the subscribe work correctly
            
            _sunlightService.OnTimeOfDayChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(timeOfDay =>
                {
                    // Dawn and Noon start the particles, Dusk and Night stop them; any other time
                    // of day leaves them as they are.
                    if (timeOfDay is TimeOfDay.Dawn or TimeOfDay.Noon)
                    {
                        if (!_isParticlesPlaying)
                        {
                            StartParticleSystems();
                        }
                    }
                    
                    if (timeOfDay is TimeOfDay.Dusk or TimeOfDay.Night)
                    {
                        if (_isParticlesPlaying)
                        {
                            StopParticleSystems();
                        }
                    }
                })
                .AddTo(this);
        }
    }
}
