/*
 * Applies tile color, fade and contrast changes from the effective graphics profile to the tilemap
 * material and to every tile type mesh material. Instant changes are written at once. Locust
 * changes are tied to the first stage of a locust disaster, blending from white and from the
 * tilemap material's current fade and contrast toward the target as that stage's progress rises.
 */
using System;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Models.Graphics.Profiles.Tiles;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class MexicoTransitionInitializer : IInitializable
    {
        private const MaterialId TilemapMaterialId = MaterialId.Tiles;

        private readonly IGraphicsProfilesService _graphicsProfilesService;
        private readonly IDisasterService _disasterService;
        private readonly ITileTypeMeshesEntity _tileTypeMeshesEntity;

        [Inject]
        public MexicoTransitionInitializer(
            IGraphicsProfilesService graphicsProfilesService,
            IDisasterService disasterService,
            ITileTypeMeshesEntity tileTypeMeshesEntity)
        {
            _graphicsProfilesService = graphicsProfilesService;
            _disasterService = disasterService;
            _tileTypeMeshesEntity = tileTypeMeshesEntity;
        }

        public void Initialize()
        {
            _graphicsProfilesService.EffectiveProfile.Tiles.OnTileColorChangedAsObservable()
                .Subscribe(SetTilemapsColors)
                .AddToScene();
        }

        private void SetTilemapsColors(TilesGraphicsChange change)
        {
            switch (change.ChangeMode)
            {
                case GraphicsChangeMode.Instant:
                    HandleInstantTileGraphicsChange(change);
                    break;
                case GraphicsChangeMode.Locust:
                    HandleLocustTileGraphicsChange(change);
                    break;
                default:
                    // Any other change mode is rejected with an exception.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void HandleInstantTileGraphicsChange(TilesGraphicsChange change)
        {
            MaterialId.Tiles.ToMaterial().AddColor(change.Color, change.Fade, change.Contrast);

            foreach (Material material in _tileTypeMeshesEntity.Materials)
                material.AddColor(change.Color, change.Fade, change.Contrast);
        }

        private void HandleLocustTileGraphicsChange(TilesGraphicsChange change)
        {
            Material material = MaterialId.Tiles.ToMaterial();

            // Start values are captured once, when the change arrives, so later stage updates
            // always blend from these and not from the already blended material.
            float startFade = material.GetFade();
            float startContrast = material.GetContrast();

            bool hasUpdatedOnce = false;

            _disasterService.OnDisasterStageChangedAsObservable()
                .Where(disasterStage => disasterStage.Definition.Type == DisasterType.Locust &&
                                        disasterStage.Definition.Stage == 1)
                .Select(stage => stage.OnChangedAsObservable())
                .Switch()
                .SmartObserveOnMainThread()
                .Subscribe(stage =>
                {
                    float progress = stage.Progress;

                    // Example: progress 0.25 gives a color a quarter of the way from white to
                    // change.Color, and fade and contrast a quarter of the way from their start
                    // values.
                    Color newColor = Color.Lerp(Color.white, change.Color, progress);
                    float newFade = Mathf.Lerp(startFade, change.Fade, progress);
                    float newContrast = Mathf.Lerp(startContrast, change.Contrast, progress);

                    // Don't animate if first update. Not beautiful, but works
                    if (!hasUpdatedOnce && progress > 0f)
                    {
                        // On the first update with positive progress, the tilemap material jumps
                        // to the blended values without animation and the handler returns, so the
                        // tile type materials are not touched in that update. A first update at
                        // progress 0 takes the animated path instead.
                        material.AddColor(newColor, newFade, newContrast);
                        hasUpdatedOnce = true;
                        return;
                    }

                    material.AnimateAddColor(newColor, newFade, newContrast);

                    foreach (Material tileTypeMaterial in _tileTypeMeshesEntity.Materials)
                        tileTypeMaterial.AnimateAddColor(newColor, newFade, newContrast);

                    hasUpdatedOnce = true;
                })
                .AddToScene();
        }
    }
}
