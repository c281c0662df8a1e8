/*
 * Provides the base component for objects drawn on a tile, plus a factory that adds such
 * components through the DI container. Inject must run before Start, because Start reads Tile.
 * Start wires water-level changes to the subclass, lets the subclass create its objects, and
 * destroys the whole object when a hole is made in the tile. It also reports a building to the
 * subclass, either at once or when one is placed.
 */
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Visibility;
using RALVALOR.Game.GraphicsConfiguration;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UniRx;
using Zenject;
using TileType = RALVALOR.Core.Models.Tiles.TileType;

namespace RALVALOR.Game.Entities.Tiles
{
    public abstract class ResourceEntity : MonoBehaviour, IHasExplorableGameObjects
    {
        protected Graphics Graphics;
        protected ITile Tile;
        public GameObject ParentGameObject => gameObject;
        public IList<GameObject> ExplorableGameObjects { get; } = new List<GameObject>();
        protected TileTypesGraphics TileTypesGraphics => Graphics.Biomes.GetFor(Tile.Biome).Tiles;

        [Inject]
        public void Inject(ITile tile, Graphics graphicsInput)
        {
            Graphics = graphicsInput;
            Tile = tile;
        }

        protected virtual void Start()
        {
            this.InitializeExplorableObjects(Tile.Exploration);
            
            // Only actual level changes pass through, and repeats are dropped. ThrottleFrame(1)
            // then collapses a burst of changes so the subclass handles only the latest level.
            Tile.TileWater.OnWaterLevelChangedAsObservable()
                .SmartObserveOnMainThread()
                .Where(change => change.Item1 != change.Item2)
                .Select(change => change.Item2)
                .DistinctUntilChanged()
                .ThrottleFrame(1)
                .Subscribe(OnWaterLevelChanged)
                .AddTo(this);

            // The subclass creates its objects only after the visibility setup and the water
            // subscription are in place.
            InstantiateResources();
            
            Tile.OnHoleMadeAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ =>
                {
                    Destroy(gameObject);
                })
                .AddTo(this);

            // If a building already stands, the hook runs once and no subscription is made.
            // Otherwise it runs on each placement event.
            if (Tile.Building.IsPresent)
            {
                OnBuildingPlacedOnTile();
            }
            else
            {
                Tile.OnBuildingPlacedOnTileAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(_ => OnBuildingPlacedOnTile())
                    .AddTo(this);
            }
        }

        protected void SetGameObjectActivity(GameObject go) => this.SetActive(go, Tile.Exploration);

        protected abstract void InstantiateResources();

        protected abstract void OnWaterLevelChanged(WaterLevel waterLevel);
        
        protected abstract void OnBuildingPlacedOnTile();
    }

    public class ResourceEntityFactory<T> : IFactory<GameObject, ITile, T> where T : MonoBehaviour
    {
        private readonly DiContainer _container;
        private readonly Graphics _graphics;

        [Inject]
        public ResourceEntityFactory(DiContainer container, Graphics graphics)
        {
            _container = container;
            _graphics = graphics;
        }

        /// <summary>
        /// Graphics and the tile are supplied as extra arguments so the container can satisfy
        /// Inject(ITile, Graphics) on the new component.
        /// </summary>
        public T Create(GameObject gameObject, ITile tile) => _container.InstantiateComponent<T>(gameObject, new object[] { _graphics, tile });
    }
}
