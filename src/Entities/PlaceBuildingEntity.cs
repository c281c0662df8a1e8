/*
 * Cursor-following preview of a building being placed. It moves with the position stream of
 * IPlaceBuildingService and renders unlit and semi-transparent on the cursor sorting layer. It
 * catches pointer events through a child polygon collider shaped like a hex. Hovering shows a
 * tooltip explaining why placement is blocked, refreshed on every status change, and a left click
 * places the building when allowed, with a sound chosen by its grass cost. The UI service is told
 * when the pointer enters or leaves, and again on destroy.
 */
using System.Linq;
using System.Text;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.UI;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class PlaceBuildingEntity : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private static readonly LocaKey CannotBePlacedHereLocaKey = new(TableReferenceId.UI, "cannotBePlacedHere");
        private static readonly LocaKey NotEnoughResourcesLocaKey = new(TableReferenceId.UI, "notEnoughResources");
        
        [Inject] private IPlaceBuildingService _placeBuildingService = null!;
        [Inject] private IUIService _uiService = null!;
        [Inject] private TooltipFactory _tooltipFactory = null!;
        [Inject] private Graphics _graphics = null!;
        [Inject] private RALVALOR.Core.Models.Buildings.BuildingsToPlace.IBuildingToPlaceService _buildingToPlaceService = null!;

        private Tooltip _tooltip = null!;
        /// <summary>
        /// Starts true, so OnDestroy clears the UI hover flag and tooltip even if no pointer-enter
        /// event was received.
        /// </summary>
        private bool _pointerIsOverCollider = true;

        private void Awake()
        {
            // The collider is added in Awake, so pointer events can reach the preview before Start
            // has created the tooltip; OnPointerEnter guards that case with a null check.
            AddPolygonCollider();
        }

        private void Start()
        {
            _placeBuildingService.OnPositionChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(UpdatePosition)
                .AddTo(this);

            // Places the preview at the building's current center right away rather than waiting
            // for the next position change.
            UpdatePosition(_placeBuildingService.BuildingToPlace.Center);
               
            _tooltip = _tooltipFactory.Create(() =>
            {
                var stringBuilder = new StringBuilder();

                // Builds zero, one or two white lines; AppendNewLineIfNotEmpty adds the separator
                // only when the first reason was written.
                if (!_placeBuildingService.CanBePlacedAtHoveredPosition)
                {
                    stringBuilder.Append(CannotBePlacedHereLocaKey.Localize().ToWhite());
                }

                if (!_placeBuildingService.HasEnoughResourcesToPlace)
                {
                    stringBuilder.AppendNewLineIfNotEmpty();
                    stringBuilder.Append(NotEnoughResourcesLocaKey.Localize().ToWhite());
                }

                return stringBuilder.ToString();
            }, TooltipType.InGame, "PlaceBuilding-NotEnoughResources");
            
            gameObject.ReplaceAllSpriteRendererMaterials(MaterialId.BuildingUnlit);
            gameObject.SetAllSortingLayers(SortingLayerId.Cursor, 0);
            gameObject.SetAlpha(_graphics.TileUi.Building.BuildingToPlaceAlpha);

            _placeBuildingService.OnStatusChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => _tooltip.Refresh())
                .AddTo(this);
        }

        private void AddPolygonCollider()
        {
            var polygonColliderContainerGameObject = new GameObject("PolygonCollider2D");
            polygonColliderContainerGameObject.SetParent(gameObject);

            polygonColliderContainerGameObject.transform.localPosition =
                new Vector3(0, 3 * PositionConstants.ZyRatio, -3 / PositionConstants.ZyRatio);
            
            polygonColliderContainerGameObject.transform.localScale = new Vector3(200, 200, 200);
            
            var polygonCollider2D = polygonColliderContainerGameObject.AddComponent<PolygonCollider2D>();

            // Hex corners are projected from the x/z plane onto the collider's 2D points.
            polygonCollider2D.points = PositionConstants.Corners.All.Select(c => new Vector2(c.x, c.z)).ToArray();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Right or middle clicks, and clicks while placement is not allowed, do nothing, not
            // even play a sound.
            if (eventData.button != PointerEventData.InputButton.Left ||
                !_placeBuildingService.CanBePlaced) return;

            PlaySoundEffect();

            if (UnityEngine.Input.GetKey(KeyCode.LeftShift))
            {
                _placeBuildingService.PlaceAndContinue();
            }
            else
            {
                _placeBuildingService.Place();
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _pointerIsOverCollider = true;
            
            _tooltip?.Show();

            _uiService.MouseOverPlaceBuilding(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _pointerIsOverCollider = false;
            
            _tooltip.Hide();

            _uiService.MouseOverPlaceBuilding(false);
        }

        private void PlaySoundEffect()
        {
            var buildingType = _placeBuildingService.BuildingToPlace.Type;
            // Any grass in the building's costs selects the grass placement sound; a zero amount
            // falls back to the soil sound.
            var placeableOnGrass = _buildingToPlaceService.FindByType(buildingType).Costs
                                       .Amount(ResourceType.Grass) > 0.0;

            FabricEventManager.PostEvent(FabricEventName.BaseMenu, Fabric.EventAction.PlaySound);

            FabricEventManager.PostEvent(
                placeableOnGrass ? FabricEventName.BuildingPlacementOnGrass : FabricEventName.BuildingPlacementOnSoil,
                Fabric.EventAction.PlaySound,
                GameObjectExtensions.CreateSoundGameObject(gameObject.transform.position, 5f));
        }

        private void UpdatePosition(Position position)
        {
            // Position updates that arrive once the object counts as destroyed are ignored instead
            // of touching its transform.
            if (gameObject.IsDestroyed())
            {
                return;
            }

            transform.position = position.ToVector3();
        }

        private void OnDestroy()
        {
            // Clears the hover state only when the pointer was last seen over the preview, so a
            // destroyed preview does not leave the UI believing the mouse is still over it.
            if (_pointerIsOverCollider)
            {
                _uiService.MouseOverPlaceBuilding(false);
                _tooltip.Hide();
            }
        }
    }
}
