/*
 * Draws a colored hex overlay on one map tile that shows how strongly the tile is lit, plus a
 * tooltip that breaks that light level down by source. Start builds the overlay mesh and tooltip
 * first, then subscribes to three streams. Strategy map mode toggles the overlay's visibility. The
 * combined mode, hover and mouse-over-UI state shows or hides the tooltip and a yellow border.
 * Light changes refresh the tooltip and recolor the mesh. The injected ILightable supplies the
 * intensity that both the color and the tooltip headline read.
 */
using System.Linq;
using System.Text;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.UI;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class LightableEntity : MonoBehaviour
    {
        [Inject] private IMapModeService _mapModeService = null!;
        [Inject] private Graphics _graphics = null!;
        [Inject] private TooltipFactory _tooltipFactory = null!;
        [Inject] private ILightService _lightService = null!;
        [Inject] private ITileService _tileService = null!;
        [Inject] private ISunlightService _sunlightService = null!;
        [Inject] private IUIService _uiService = null!;
        [Inject] private Modifiers _modifiers = null!;
        [Inject] private ILightable _lightable = null!;
        [Inject] private IHoverable _hoverable = null!;
        [Inject] private Position _position = null!;
        
        private static readonly LocaKey LightingLocaKey = new(TableReferenceId.UI, "lighting");
        private static readonly LocaKey LightingValueLocaKey = new(TableReferenceId.UI, "lighting.value");
        private static readonly LocaKey LightingAgentsTorchLocaKey = new(TableReferenceId.UI, "lighting.agentsTorch");

        /// <summary>
        /// Zero intensity gives a transparent overlay; otherwise the intensity picks a palette
        /// entry, clamped to the last one: with 4 colors, intensity 2 uses index 1 and intensity 6
        /// uses index min(4, 6) - 1 = 3.
        /// </summary>
        private Color MeshColor => _lightable.LightIntensity == 0 ? Color.clear : _graphics.TileUi.Lighting.Colors[Mathf.Min(_graphics.TileUi.Lighting.Colors.Length, _lightable.LightIntensity) - 1]; 
        
        private Color BorderColor
        {
            get
            {
                var yellowColor = Color.yellow;

                return new Color(yellowColor.r, yellowColor.g, yellowColor.b, .6f);
            }
        }
        
        private GameObject _meshGameObject = null!;
        private GameObject _highlightMeshGameObject = null!;
        private Mesh _mesh = null!;
        /// <summary>
        /// Reused for every tooltip build; TooltipText clears it first so earlier text never
        /// carries over.
        /// </summary>
        private readonly StringBuilder _tooltipStringBuilder = new();
        private Tooltip _tooltip = null!;

        /// <summary>
        /// Builds the tooltip text: a headline with the tile's total intensity, then one line for
        /// each building, agent torch and caravan that lights this position, then the time-of-day
        /// contribution, sunlight modifiers and tile-type modifiers where present.
        /// </summary>
        private string TooltipText()
        {
            _tooltipStringBuilder.Clear();
            _tooltipStringBuilder.Append($"{LightingLocaKey.Localize()}: {LightingValueLocaKey.Format(new
            {
                lightIntensity = _lightable.LightIntensity
            })}");

            foreach (var (building, lightIntensity) in _lightService.FindBuildingsLightEmittingOn(_position).ToList())
            {
                _tooltipStringBuilder.Append($"\n- {building.Type.ToNameLocaKey().Localize()}: {LightingValueLocaKey.Format(new
                {
                    lightIntensity
                })}");
            }
            
            foreach (var (agent, lightIntensity) in _lightService.FindAgentsLightEmittingOn(_position).ToList())
            {
                _tooltipStringBuilder.Append($"\n- {LightingAgentsTorchLocaKey.Format(new {agent = agent.Name})}: {LightingValueLocaKey.Format(new
                {
                    lightIntensity
                })}");
            }

            foreach (var (_, lightIntensity) in _lightService.FindCaravansLightEmittingOn(_position).ToList())
            {
                _tooltipStringBuilder.Append($"\n- {UIExtensions.Caravan}: {LightingValueLocaKey.Format(new
                {
                    lightIntensity
                })}");
            }
            
            var timeOfDay = _sunlightService.TimeOfDay;

            if (timeOfDay.HasLightIntensity())
            {
                _tooltipStringBuilder.Append($"\n- {timeOfDay.ToNameLocaKey().Localize()}: {LightingValueLocaKey.Format(new
                {
                    lightIntensity = timeOfDay.ToLightIntensity()
                })}");
            }

            // Sunlight modifiers are listed only while the current time of day contributes light
            // at all.
            if (_sunlightService.LightIntensityModifications.Any() && _sunlightService.TimeOfDay.HasLightIntensity())
            {
                _tooltipStringBuilder.Append($"\n- {_sunlightService.LightIntensityModifications.Localize()}");
            }

            var foundTile = _tileService.Get(_position);

            var lightModificationForTileType = _modifiers.Tiles.GetLightModificationFor(foundTile.Type);

            // Tiles whose type has no light modification get no extra line, and an empty localized
            // modification string is skipped too.
            if (lightModificationForTileType is not null)
            {
                var modificationStringForTileType = lightModificationForTileType.FindAll(true).Localize();

                if (modificationStringForTileType.Length > 0)
                {
                    _tooltipStringBuilder.Append($"\n- {modificationStringForTileType}");
                }
            }

            return _tooltipStringBuilder.ToString();
        }

        private void Start()
        {
            // Must run before the subscriptions, since Hovered and LightIntensityChanged use the
            // tooltip and mesh it creates.
            InstantiateMesh();

            // CombineLatest emits only once each of the three streams has produced a value, and
            // the result is true only in strategy mode while hovered and not over UI;
            // DistinctUntilChanged keeps show-and-create and hide-and-destroy strictly
            // alternating, so repeated true values cannot stack border objects.
            _mapModeService.OnToggledAsObservable(MapMode.Strategy)
                .CombineLatest(_hoverable.OnHoveredStateChanged(), _uiService.OnMouseIsOverUIChangedAsObservable(),
                    (mapMode, hovered, mouseOverUi) => mapMode && hovered && !mouseOverUi)
                .DistinctUntilChanged()
                .Subscribe(Hovered)
                .AddTo(this);
            
            _mapModeService.OnToggledAsObservable(MapMode.Strategy)
                .Subscribe(MapModeToggled)
                .AddTo(this);
            
            _lightable.OnLightChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => LightIntensityChanged())
                .AddTo(this);

            // Applies the current intensity immediately instead of waiting for the first change
            // notification.
            LightIntensityChanged();
        }

        private void InstantiateMesh()
        {
            _meshGameObject = new GameObject("Mesh");

            // The id includes the position, so each tile's tooltip is distinct.
            _tooltip = _tooltipFactory.Create(TooltipText, TooltipType.InGame, $"lighting-{_position}");

            _meshGameObject.SetParent(gameObject);
            // Created hidden; MapModeToggled shows it only while strategy mode is on.
            _meshGameObject.SetActive(false);

            _meshGameObject
                .DrawHexPolygon(MeshColor, SortingLayerId.TileOverlay, MaterialId.SpriteUnlitDefault);
            
            // MeshFilter.mesh returns this object's own mesh instance, so recoloring it leaves
            // other tiles unaffected.
            _mesh = _meshGameObject.GetComponent<MeshFilter>().mesh;
        }

        private void InstantiateBorderMesh()
        {
            _highlightMeshGameObject = new GameObject("Border");
            
            // Parented to the overlay mesh, so the border disappears with it when strategy mode is
            // turned off.
            _highlightMeshGameObject.SetParent(_meshGameObject);

            _highlightMeshGameObject
                .DrawHexBorderPolygon(BorderColor, SortingLayerId.TileOverlay, MaterialId.SpriteUnlitDefault, 0.98f, 1.02f);
        }

        private void Hovered(bool active)
        {
            if (active)
            {
                _tooltip.Show();
                
                InstantiateBorderMesh();
            }
            else
            {
                _tooltip.Hide();
            
                Destroy(_highlightMeshGameObject);
            }
        }

        private void MapModeToggled(bool active)
        {
            if (_meshGameObject.activeSelf != active)
            {
                _meshGameObject.SetActive(active);
            }
        }

        private void LightIntensityChanged()
        {
            _tooltip.Refresh();
            
            // Replaces every vertex color with the current MeshColor, keeping the color array the
            // same length as before.
            _mesh.SetColors(_mesh.colors.Select(_ => MeshColor).ToArray());
        }
    }
}
