/*
 * Shows a filled hex area under a parent transform while the building-area status is on. Each true
 * status builds a fresh mesh object and each false status builds nothing. Pairwise then destroys
 * whatever the previous status produced, so after any change only the mesh from the latest status
 * can remain.
 */
using RALVALOR.Core.Models.Area;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class CanShowBuildingAreaEntity : IInitializable
    {
        private readonly ICanShowBuildingArea _canShowBuildingArea;
        private readonly Graphics _graphics;
        private readonly Transform _parentTransform;

        [Inject]
        public CanShowBuildingAreaEntity(ICanShowBuildingArea canShowBuildingArea, Graphics graphics, Transform parentTransform)
        {
            _canShowBuildingArea = canShowBuildingArea;
            _graphics = graphics;
            _parentTransform = parentTransform;
        }

        public void Initialize()
        {
            _canShowBuildingArea
                .OnStatusChangedAsObservable()
                .SmartObserveOnMainThread()
                .Select(shown =>
                {
                    // False maps to an empty value, so hiding happens when the next pair destroys
                    // the mesh built before.
                    if (!shown) return Optional.Empty<GameObject>();
                    
                    var meshGameObject = new GameObject("BuildingAreaMesh");
                    meshGameObject.transform.SetParent(_parentTransform);
                    meshGameObject.transform.localPosition = Vector3.zero;
                    // The mesh is placed at the parent's origin and drawn in the building area
                    // colour on the ground decoration layer.
                    meshGameObject.DrawHexPolygon(_graphics.TileUi.Building.AreaColor, SortingLayerId.GroundDeco, MaterialId.SpriteUnlitDefault, 10);

                    return (Optional<GameObject>)meshGameObject;
                })
                .Pairwise()
                .Subscribe(pair =>
                {
                    // Pairwise emits nothing for the first status, so the first mesh is kept until
                    // a second status arrives. Two true statuses in a row destroy the first mesh
                    // and keep the second.
                    pair.Previous.IfPresent(Object.Destroy);
                })
                .AddTo(_parentTransform);
        }
    }
}
