/*
 * Builds one QuadrantEntity per quadrant through Zenject. Create instantiates the prefab through
 * the container under a fixed parent, names it after the quadrant id, looks up that quadrant's
 * shape in the map shape, and passes it with two change streams into QuadrantEntity.Initialize.
 * The current-quadrant stream comes from the current quadrant service and the strategy-view stream
 * from the camera controller; the entity is returned already wired.
 */
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Game.Camera;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Quadrant
{
    public class QuadrantEntityFactory : IFactory<IQuadrant, QuadrantEntity>
    {
        private readonly DiContainer _container;

        private readonly Transform _parent;
        private readonly GameObject _prefab;
        
        private readonly IMapShapeService _mapShapeService;
        private readonly ICurrentQuadrantService _currentQuadrantService;
        private readonly ICameraController _cameraController;

        [Inject]
        public QuadrantEntityFactory(DiContainer container, Transform parent, GameObject prefab,
            IMapShapeService mapShapeService, ICurrentQuadrantService currentQuadrantService,
            ICameraController cameraController)
        {
            _container = container;
            
            _parent = parent;
            _prefab = prefab;

            _mapShapeService = mapShapeService;
            _currentQuadrantService = currentQuadrantService;
            _cameraController = cameraController;
        }
        
        public QuadrantEntity Create(IQuadrant quadrant)
        {
            // Instantiating through the container lets Zenject inject the prefab's components
            // before Initialize is called.
            var gameObject = _container.InstantiatePrefab(_prefab, Vector3.zero, Quaternion.identity, _parent);
            gameObject.name = $"Quadrant_{quadrant.Id}";
            
            // The prefab is expected to carry a QuadrantEntity on its root object.
            var entity = gameObject.GetComponent<QuadrantEntity>();

            // The shape is fetched by the quadrant's id, so the entity's position and size follow
            // the map shape, not the quadrant model.
            var shape = _mapShapeService.Shape.GetQuadrant(quadrant.Id);
            var currentQuadrantChangeObservable = _currentQuadrantService.OnCurrentQuadrantIdChangedAsObservable();
            var strategyViewChangedObservable = _cameraController.OnStrategyViewMidChangedAsObservable();
            entity.Initialize(quadrant, shape, currentQuadrantChangeObservable, strategyViewChangedObservable);
            
            return entity;
        }
    }
}
