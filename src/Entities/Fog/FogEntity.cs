/*
 * Builds two full-map square meshes, one for each fog view, and hands each mesh to its view. It
 * then follows the camera's strategy-view observable and switches views on each emission, while
 * the per-frame Update forwards to whichever view is current. Both meshes are sized from the
 * horizontal extent of the map shape. The false value pushed through StartWith performs the first
 * switch, so the normal view is entered at startup.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;
using RALVALOR.Game.Camera;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Fog
{
    /// <summary>
    /// This component is responsible for the fog display of the different views (Strategy view, Normal view).
    /// </summary>
    public class FogEntity : MonoBehaviour, IInitializable
    {
        [Header("Mesh")]
        [SerializeField] private float meshSizeMultiplier = 2.0f;
        [SerializeField] private RALVALOR.Game.Unity.SortingLayerId meshSortingLayer;
        [SerializeField] private int meshSortingOrder;
        [SerializeField] private RALVALOR.Game.Unity.MaterialId normalViewMeshMaterial;
        [SerializeField] private RALVALOR.Game.Unity.MaterialId strategyViewMeshMaterial;

        [Header("Views")]
        [SerializeField] private NormalViewFog normalViewFog;
        [SerializeField] private StrategyViewFog strategyViewFog;

        private bool _isInStrategyView;

        [Inject] private RALVALOR.Core.Models.Maps.IMapShapeService _mapShapeService;
        [Inject] private RALVALOR.Game.Camera.ICameraController _cameraController;

        private bool _hasBeenInitialized;

        /// <summary>
        /// While the flag is false the strategy view is current; after the startup switch sets it
        /// to true, the normal view is current.
        /// </summary>
        private IFogView CurrentFogView => _isInStrategyView ? normalViewFog : strategyViewFog;
        private IFogView InactiveFogView => _isInStrategyView ? strategyViewFog : normalViewFog;

        public void Initialize()
        {
            InitializeViews();

            // AddTo(this) ends the subscription when this component is destroyed.
            _cameraController.OnStrategyViewStartChangedAsObservable()
                .StartWith(false)
                .Subscribe(HandleStrategyViewUpdate)
                .AddTo(this);

            _hasBeenInitialized = true;
        }

        private void Update()
        {
            // Update can run before Zenject calls Initialize, and until then the views have no
            // mesh.
            if (!_hasBeenInitialized)
            {
                return;
            }

            CurrentFogView.OnUpdate();
        }

        private void InitializeViews()
        {
            normalViewFog.Initialize(CreateSquareMesh("Normal view mesh", normalViewMeshMaterial));
            strategyViewFog.Initialize(CreateSquareMesh("Strategy view mesh", strategyViewMeshMaterial));
        }

        private void HandleStrategyViewUpdate(bool isInStrategyView)
        {
            // Each call exits the current view, enters the other and then flips the flag, so
            // successive emissions alternate the two views.
            CurrentFogView.OnExit();
            InactiveFogView.OnEnter();
            _isInStrategyView = !_isInStrategyView;
        }

        /// <summary>
        /// Creates a mesh in the shape of a square.
        /// </summary>
        /// <param name="meshName">The name of the mesh.</param>
        /// <param name="materialId">The id of the material.</param>
        /// <returns>Returns a <see cref="GameObject"/>.</returns>
        private GameObject CreateSquareMesh(string meshName, RALVALOR.Game.Unity.MaterialId materialId)
        {
            var mapSize = CalculateMapSize();
            // Example: map x values from -10 to 30 give a size of 40, and with multiplier 2 the
            // square is 80 wide, with corners at ±40 on x and z.
            var enlargedMapSize = mapSize * meshSizeMultiplier;

            var squarePositions = new List<Vector3[]>
            {
                new Vector3[]
                {
                    new(-enlargedMapSize / 2, 0, -enlargedMapSize / 2), // Bottom left
                    new(enlargedMapSize / 2, 0, -enlargedMapSize / 2), // Bottom right
                    new(enlargedMapSize / 2, 0, enlargedMapSize / 2), // Top right
                    new(-enlargedMapSize / 2, 0, enlargedMapSize / 2)  // Top left
                },
            };

            // The mesh is a child of this object, centred on it in the XZ plane, and left inactive
            // so that neither view shows until one is entered.
            var mesh = new GameObject(meshName);
            mesh.SetParent(gameObject);

            mesh.DrawPolygons(
                vertices3Ds: squarePositions,
                color: Color.white,
                sortingLayerId: meshSortingLayer,
                materialId: materialId,
                sortingOrder: meshSortingOrder
            );

            mesh.SetActive(false);

            return mesh;
        }

        /// <summary>
        /// Calculates and returns the map size.
        /// </summary>
        /// <returns>Returns the map size.</returns>
        private float CalculateMapSize()
        {
            // Only the x extent is measured, and the square reuses it for depth as well; an empty
            // Positions sequence makes Min throw.
            var minPosition = _mapShapeService.Shape.Positions
                .Min(p => p.ToVector3().x);

            var maxPosition = _mapShapeService.Shape.Positions
                .Max(p => p.ToVector3().x);

            return maxPosition - minPosition;
        }
    }
}
