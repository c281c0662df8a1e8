/*
 * Draws each resource of a tile's growing-resource model as its own sprite child and keeps those
 * children in step with the model. Resources already in the model are created when the tile entity
 * starts, and later spawns arrive through an observable. Each child is stored in a map with a
 * sprite key, which is the tile's position hash plus the resource index. Water-level changes,
 * sprite resets and removal checks all read that map. A harvest event drops the child from the map
 * and fades it out. When enabled, a harvest-start event passes the child to the harvesting agent's
 * entity.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Entities.Visibility;
using RALVALOR.Game.FX.VisualEffects;
using RALVALOR.Game.GraphicsConfiguration;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;
using Position = RALVALOR.Core.Position;

namespace RALVALOR.Game.Entities.Tiles
{
    public abstract class GrowingResourceEntity<T> : ResourceEntity, IInteractableEntity where T : IGrowingResource<T>
    {
        [Inject] private VisualEffectFactories _visualEffectFactories;
        [Inject] private AgentEntityFactory _agentEntityFactory;
        
        /// <summary>
        /// Maps each live resource object to its sprite key (UniqueId + resource index). The entry
        /// is removed as soon as the resource is harvested, so IsRemoved turns true before the
        /// fade-out ends.
        /// </summary>
        private readonly IDictionary<GameObject, int> _gameObjects = new Dictionary<GameObject, int>();
        /// <summary>
        /// In Hide mode, any water level that compares at or above this one deactivates every
        /// resource object. Lower levels make them visible again.
        /// </summary>
        private static WaterLevel WaterLevelToHide => WaterLevel.Shallow;

        protected abstract MaterialId MaterialId { get; }
        protected abstract IGrowingResources<T> GrowingResources { get; }
        protected abstract GrowingResourceWaterBehaviourMode WaterBehaviourMode { get; }
        public abstract void Interact(GameObject interactingGameObject, GameObject interactedGameObject);
        protected virtual bool ShouldMoveHarvester => false;
        protected virtual float HarvestingPositionOffsetMultiplier => 0f;

        protected TileTypeGraphics TileTypeGraphics => TileTypesGraphics.GetFor(Tile.Type).GetFor(Tile.Style);
        /// <summary>
        /// Depends only on the tile position, so it is the same for every resource on the tile.
        /// Adding a resource index gives each resource its own key: a hash of 500 gives index 2 the
        /// key 502.
        /// </summary>
        protected int UniqueId => Randomness.Random.PositionToHashWithSeed(Tile.Position);

        protected void ShowInteractionVisualEffect(GameObject interactedGameObject)
        {
            // The index comes from the last dash-separated part of the name that Instantiate
            // builds as "TypeName-Index", so "Name-3" yields 3. int.Parse throws if that part is
            // not a number.
            var splittedName = interactedGameObject.name.Split("-");
            var resourceIndex = int.Parse(splittedName[splittedName.Length - 1]);

            if (!TileTypeGraphics.HasInteractionVisualEffect(resourceIndex))
            {
                return;
            }
            
            var duration = TileTypeGraphics.GetInteractionVisualEffectDuration(resourceIndex);
            var yOffset = TileTypeGraphics.GetInteractionVisualEffectYOffset(resourceIndex);
            var effect = TileTypeGraphics.GetResourceInteractionVisualEffect(resourceIndex);
            // The effect appears at the object's world position raised by the configured Y offset,
            // and it lasts the configured duration.
            _visualEffectFactories.GetFactory(effect).Spawn(interactedGameObject.transform.position.AddY(yOffset), duration);
        }

        protected virtual float FadeOutDuration => 2f;
        protected virtual float FadeOutDelay => 0f;

        protected override void InstantiateResources()
        {
            // Resources spawned after start are created here and made visible or hidden according
            // to the tile's exploration state. Resources already present are handled by the loop
            // below.
            GrowingResources.OnResourceSpawnedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(growingResource => this.SetActive(Instantiate(growingResource), Tile.Exploration))
                .AddTo(this);

            foreach (var resource in GrowingResources.Resources)
            {
                var gameObject = Instantiate(resource);
                SetGameObjectActivity(gameObject);
            }
        }

        private GameObject Instantiate(IGrowingResource<T> growingResource)
        {
            var position = GetPosition(growingResource);
            // This name format is what ShowInteractionVisualEffect parses to recover the resource
            // index.
            var growingResourceGameObject = new GameObject($"{typeof(T).Name}-{growingResource.Index}")
            {
                isStatic = true,
                transform =
                {
                    parent = gameObject.transform,
                    localPosition = position,
                    localScale = PositionConstants.PerspectiveEnlargement
                }
            };
            // OnWaterLevelChanged and ResetSprite pass the stored key to GetResourceSprite, so
            // they pick the same sprite variant as the initial choice here for whatever water
            // level applies then.
            _gameObjects.Add(growingResourceGameObject, UniqueId + growingResource.Index);
            var spriteRenderer = growingResourceGameObject.AddSpriteRendererComponent(MaterialId);
            SetSprite(growingResourceGameObject, TileTypeGraphics.GetResourceSprite(UniqueId + growingResource.Index, Tile.TileWater.WaterLevel));
            spriteRenderer.sortingLayerID = SortingLayerId.Default.ToId();
                
            AddShadows(growingResourceGameObject);
            
            this.AddExplorableResource(growingResourceGameObject);
            
            // On harvest the object leaves the map and the explorable list before fading. Later
            // water-level and visibility updates therefore skip it while it is being destroyed.
            growingResource.OnResourceHarvestedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ =>
                {
                    _gameObjects.Remove(growingResourceGameObject);
                    this.RemoveExplorableResource(growingResourceGameObject);
                    growingResourceGameObject.FadeOutSpriteAndDestroy(FadeOutDuration, FadeOutDelay);
                })
                .AddTo(this);
            
            // Only subclasses that override ShouldMoveHarvester to true react to the start of a
            // harvest. The base entity leaves the harvester alone.
            if (ShouldMoveHarvester)
            {
                growingResource.OnResourceStartHarvestAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(_ => OnHarvestStart(growingResource, growingResourceGameObject))
                    .AddTo(this);
            }
            
            OnResourceObjectCreated(growingResourceGameObject);
            
            return growingResourceGameObject;
        }
        
        protected virtual Vector3 GetPosition(IGrowingResource<T> growingResource) => Position.Origin.RandomWithin(-0.1f);

        protected virtual void AddShadows(GameObject resourceGameObject)
        {
        }

        protected override void OnWaterLevelChanged(WaterLevel waterLevel)
        {
            switch (WaterBehaviourMode)
            {
                case GrowingResourceWaterBehaviourMode.Adapt:
                    // Sinks each object by the water level's height offset over 0.5 seconds. It
                    // then reselects the sprite by stored key, using the tile's current water
                    // level rather than the argument.
                    var yOffset = -waterLevel.GetHeightOffset();
                    foreach (var (go, uniqueId) in _gameObjects)
                    {
                        go.transform.SmoothAdjustYOffset(yOffset, 0.5f, 0f);
                        SetSprite(go, TileTypeGraphics.GetResourceSprite(uniqueId, Tile.TileWater.WaterLevel));
                    }
                    break;
                case GrowingResourceWaterBehaviourMode.Hide:
                    var hide = waterLevel >= WaterLevelToHide;
                    foreach (var (go, _) in _gameObjects)
                    {
                        go.SetActive(!hide);
                    }
                    break;
                default:
                    // Any WaterBehaviourMode value other than Adapt or Hide throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnBuildingPlacedOnTile()
        {
        }

        protected virtual void OnResourceObjectCreated(GameObject resourceGameObject)
        {
        }

        protected void SetSprite(GameObject go, Sprite sprite) => go.GetComponent<SpriteRenderer>().sprite = sprite;

        protected void ResetSprite(GameObject resourceGameObject)
        {
            // The indexer throws for an object that was already harvested or was not created here.
            // Callers can check IsRemoved first, and the same holds for GetUniqueIdWithIndex.
            var uniqueId = _gameObjects[resourceGameObject];
            SetSprite(resourceGameObject, TileTypeGraphics.GetResourceSprite(uniqueId, Tile.TileWater.WaterLevel));
        }

        protected int GetUniqueIdWithIndex(GameObject resourceGameObject) => _gameObjects[resourceGameObject];

        protected bool IsRemoved(GameObject resourceGameObject) => !_gameObjects.ContainsKey(resourceGameObject);

        private void OnHarvestStart(IGrowingResource<T> growingResource, GameObject resourceGameObject)
        {
            if (!growingResource.Harvester.HasValue)
            {
                // A harvest start must name a harvester. A missing one is treated as a model
                // error, not ignored.
                throw new InvalidOperationException("Growing resource was harvested without a registered harvester.");
            }

            var agentId = growingResource.Harvester.Value;
            if (!_agentEntityFactory.ExistsAgentWithId(agentId))
            {
                // If the agent's entity no longer exists, the harvest start is ignored without
                // error.
                return;
            }
            
            // The agent receives the resource's world position, the tile's movement costs, the
            // subclass's offset multiplier, this entity and the resource object.
            _agentEntityFactory.FindById(agentId).OnResourceHarvestingStarted(resourceGameObject.transform.position, Tile.MovementCosts, HarvestingPositionOffsetMultiplier, this, resourceGameObject);
        }
    }
}
