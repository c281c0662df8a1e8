/*
 * Mirrors the fog-of-war hidden and explored colors from the effective graphics profile onto two
 * shared materials. Initial colors are written straight to the materials, while later changes are
 * tweened linearly toward the new color. Each color keeps its own sequence in a local variable
 * captured by its change handler, so a new change replaces the running tween for that color only.
 * The property pair below reads and writes the material color directly, which lets DOTween treat
 * it as the animated value.
 */
using DG.Tweening;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class FogOfWarInitializer : IInitializable
    {
        private readonly IGraphicsProfilesService _graphicsProfilesService;

        /// <summary>
        /// Passed to DOTween.To as the duration, so each color change takes 10 seconds to reach its
        /// target.
        /// </summary>
        private const float tweenSpeed = 10f;

        [Inject]
        public FogOfWarInitializer(IGraphicsProfilesService graphicsProfilesService)
        {
            _graphicsProfilesService = graphicsProfilesService;
        }

        public void Initialize()
        {
            _graphicsProfilesService.EffectiveProfile.FogOfWar.OnHiddenColorInitializedAsObservable()
                .Subscribe(color => { HiddenColor = color; })
                .AddToScene();

            _graphicsProfilesService.EffectiveProfile.FogOfWar.OnExploredColorInitializedAsObservable()
                .Subscribe(color => { ExploredColor = color; })
                .AddToScene();


            Sequence hiddenSequence = null;

            _graphicsProfilesService.EffectiveProfile.FogOfWar.OnHiddenColorChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(color =>
                {
                    // Skips a change that matches the material's current color, so no needless
                    // tween is started.
                    if (color == HiddenColor)
                        return;
                    
                    // Stops the unfinished tween first; otherwise two tweens would write the same
                    // material color on each frame.
                    hiddenSequence?.Kill();
                    hiddenSequence = DOTween.Sequence();
                    hiddenSequence.Append(DOTween
                        .To(() => HiddenColor, value => HiddenColor = value, color, tweenSpeed)
                        .SetEase(Ease.Linear));
                    hiddenSequence.Play();
                })
                .AddToScene();

            Sequence exploredSequence = null;

            _graphicsProfilesService.EffectiveProfile.FogOfWar.OnExploredColorChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(color =>
                {
                    if (color == ExploredColor)
                        return;
                    
                    exploredSequence?.Kill();
                    exploredSequence = DOTween.Sequence();
                    exploredSequence.Append(DOTween
                        .To(() => ExploredColor, value => ExploredColor = value, color, tweenSpeed)
                        .SetEase(Ease.Linear));
                    exploredSequence.Play();
                })
                .AddToScene();
        }

        private Color HiddenColor
        {
            get => MaterialId.FogOfWarHidden.ToMaterial().color;
            set => MaterialId.FogOfWarHidden.ToMaterial().color = value;
        }

        private Color ExploredColor
        {
            get => MaterialId.FogOfWarExplored.ToMaterial().color;
            set => MaterialId.FogOfWarExplored.ToMaterial().color = value;
        }
    }
}
