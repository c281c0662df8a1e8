/*
 * Turns a decoration model into a scene object placed at its tile's center, with a
 * DecorationEntity component bound to the decoration, its tile and the graphics settings. The new
 * entity then follows its tile: water level changes are forwarded to it, and the object is
 * destroyed when a hole is made in the tile. Both subscriptions are tied to the decoration's
 * GameObject.
 */
namespace RALVALOR.Game.Entities.Factories {
    using Core.Models.Tiles;
    using Core.Util;
    using Core.Util.UniRx;
    using Zenject;
    using Core.Models.TileDecorations;
    using Core.Models.Tiles.Water;
    using UniRx;
    using UnityEngine;

    public class DecorationEntityFactory : IFactory<IDecoration, DecorationEntity> {
        private readonly DiContainer _container;
        private readonly Transform _decorationParent;
        private readonly IFactory<DecorationType, GameObject> _decorationPrefabFactory;
        private readonly ITileService _tileService;
        private readonly Graphics _graphics;

        [Inject]
        public DecorationEntityFactory(
            DiContainer container,
            Transform decorationParent,
            IFactory<DecorationType, GameObject> decorationPrefabFactory,
            ITileService tileService,
            Graphics graphics) {
            _container = container;
            _decorationParent = decorationParent;
            _decorationPrefabFactory = decorationPrefabFactory;
            _tileService = tileService;
            _graphics = graphics;
        }

        public DecorationEntity Create(IDecoration decoration) {
            // The prefab is chosen by decoration type and instantiated through the container so it
            // is injected.
            GameObject decorationGameObject = _container.InstantiatePrefab(_decorationPrefabFactory.Create(decoration.Type));
            decorationGameObject.name = decoration.Type.ToString();
            // Parent is set before the local position, so decoration.Center is interpreted
            // relative to the decoration parent.
            decorationGameObject.transform.SetParent(_decorationParent.transform);
            decorationGameObject.transform.localPosition = decoration.Center.ToVector3();

            // The tile at the decoration's center supplies both the component's argument and the
            // two event streams below.
            ITile tile = _tileService.Get(decoration.Center);
            // Decoration, tile and graphics are supplied as explicit arguments in this order, for
            // the component's injection.
            DecorationEntity decorationEntity = _container.InstantiateComponent<DecorationEntity>(
                decorationGameObject,
                new object[] {
                    decoration,
                    tile,
                    _graphics
                });

            tile.TileWater
                .OnWaterLevelChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(waterLevel => { decorationEntity.OnWaterLevelChanged(waterLevel.Item2); })
                .AddTo(decorationGameObject);

            tile
                .OnHoleMadeAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => { Object.Destroy(decorationGameObject); })
                .AddTo(decorationGameObject);

            return decorationEntity;
        }
    }
}
