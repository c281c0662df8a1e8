/*
 * Once all tiles are placed, builds one static debug mesh object per macro tile size. Each object
 * draws every macro tile position of that size as a half-transparent polygon in the size's debug
 * color and is parented under this object. Its services arrive by field injection, so they are set
 * before Initialize runs.
 */
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Models.MacroTiles;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class MacroTileDebugMeshesEntity : MonoBehaviour, IInitializable
    {
        [Inject] private IMacroTileService _macroTileService;
        [Inject] private ITileService _tileService;

        public void Initialize()
        {
            _tileService.OnAllTilesPlacedAObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => { InitializeMacroTiles(); })
                .AddToScene();
        }

        private void InitializeMacroTiles()
        {
            // The setting is read when tiles finish placing, not when Initialize runs, and turning
            // it off skips all debug meshes.
            if (!GameSettings.DrawMacroTileDebugMeshes)
                return;

            foreach (MacroTileSize size in Enums.GetValues<MacroTileSize>())
            {
                Vector3[][] corners = _macroTileService
                    .GetAllPositions(size)
                    .Select(position => position.ToCorners())
                    .ToArray();

                Color color = size.GetDebugMeshColor().WithAlpha(0.5f);

                GameObject polygonsParent = new GameObject($"MacroTileMesh-{size}") { isStatic = true };

                polygonsParent.DrawPolygons(corners,
                    color,
                    SortingLayerId.GroundTexture,
                    MaterialId.SpriteLitDefault,
                    -2);

                polygonsParent.SetParent(gameObject);
            }
        }
    }
}
