/*
 * Shows a hex border under a parent transform, and its visibility and colour follow the
 * building-placement status. A single border object is built once in Initialize and is then only
 * toggled and recoloured. ToggleMesh hides the border for None; for any other status it shows the
 * border and recolours every child mesh to the colour that GetColor picks.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class CanShowIfBuildingCanBePlacedEntity : IInitializable
    {
        private readonly ICanShowIfBuildingCanBePlaced _canShowIfBuildingCanBePlaced;
        private readonly Graphics _graphics;
        private readonly Transform _parentTransform;
        /// <summary>
        /// Set by InitializeMesh, so ToggleMesh must not run before Initialize.
        /// </summary>
        private GameObject _meshGameObject = null!;

        [Inject]
        public CanShowIfBuildingCanBePlacedEntity(ICanShowIfBuildingCanBePlaced canShowIfBuildingCanBePlaced, Graphics graphics, Transform parentTransform)
        {
            _canShowIfBuildingCanBePlaced = canShowIfBuildingCanBePlaced;
            _graphics = graphics;
            _parentTransform = parentTransform;
        }

        public void Initialize()
        {
            // The mesh must exist before the subscription starts, because any status that arrives
            // goes straight to ToggleMesh.
            InitializeMesh();
            
            _canShowIfBuildingCanBePlaced
                .OnStatusChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(ToggleMesh)
                .AddTo(_parentTransform);
        }

        private void InitializeMesh()
        {
            _meshGameObject = new GameObject("BuildingAreaMesh");
            // The border starts hidden and appears only on a status other than None.
            _meshGameObject.SetActive(false);
            _meshGameObject.transform.SetParent(_parentTransform);
            _meshGameObject.transform.localPosition = Vector3.zero;
            _meshGameObject.DrawHexBorderPolygon(Color.white, SortingLayerId.TileOverlay, MaterialId.SpriteUnlitDefault, .83f, .93f);
        }
        
        private void ToggleMesh(BuildingCanBePlacedStatus status)
        {
            if (status == BuildingCanBePlacedStatus.None)
            {
                _meshGameObject.SetActive(false);
            }
            else
            {
                _meshGameObject.SetActive(true);
                Color color = GetColor(status);
                
                // Reading MeshFilter.mesh gives each filter its own mesh instance in Unity, so
                // recolouring here leaves shared mesh assets unchanged.
                _meshGameObject
                    .GetComponentsInChildren<MeshFilter>()
                    .Select(meshFilter => meshFilter.mesh)
                    .Where(mesh => mesh.colors[0] != color)
                    .ForEach(mesh => mesh.SetColors(mesh.colors.Select(_ => color).ToArray()));
            }
        }

        private Color GetColor(BuildingCanBePlacedStatus status)
        {
            // None has no arm here, since ToggleMesh handles it before this call; any other value
            // without an arm throws.
            return status switch
            {
                BuildingCanBePlacedStatus.CanBePlaced => _graphics.TileUi.Building.CanBePlacedColor,
                BuildingCanBePlacedStatus.CanNotBePlaced => _graphics.TileUi.Building.CanNotBePlacedColor,
                BuildingCanBePlacedStatus.CanBePlacedHighlight => _graphics.TileUi.Building.CanBePlacedHighlightColor,
                BuildingCanBePlacedStatus.CanNotBePlacedHighlight => _graphics.TileUi.Building.CanNotBePlacedHighlightColor,
                _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
            };
        }
    }
}
