/*
 * Keeps Unity's scene ambient light in line with the effective graphics profile. The initial
 * ambient colour is written straight into RenderSettings. Later changes are tweened there linearly
 * over 20 seconds. Once Dispose sets the flag, the setter drops all writes, so a tween that is
 * still running stops touching RenderSettings.
 */
using System;
using DG.Tweening;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class EnvironmentLightingInitializer : IInitializable, IDisposable
    {
        private readonly IGraphicsProfilesService _graphicsProfilesService;
        /// <summary>
        /// Set by Dispose and checked by the AmbientLight setter. It is never reset.
        /// </summary>
        private bool _disposed;

        [Inject]
        public EnvironmentLightingInitializer(IGraphicsProfilesService graphicsProfilesService)
        {
            _graphicsProfilesService = graphicsProfilesService;
        }

        public void Initialize()
        {
            _graphicsProfilesService.EffectiveProfile
                .EnvironmentLighting.OnAmbientColorInitializedAsObservable()
                .Subscribe(color =>
                {
                    // The initial value is applied at once, with no tween, and this stream does
                    // not pass through SmartObserveOnMainThread.
                    AmbientLight = color;
                })
                .AddToScene();

            _graphicsProfilesService.EffectiveProfile
                .EnvironmentLighting.OnAmbientColorChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(color =>
                {
                    // A change to the colour already shown starts no tween.
                    if (color == AmbientLight)
                    {
                        return;
                    }

                    var sequence = DOTween.Sequence();
                    // DOTween durations are in seconds, so a change to red fades from the current
                    // ambient colour to red over 20 seconds at constant speed. A new change starts
                    // another sequence without stopping the earlier one.
                    sequence.Append(DOTween.To(() => AmbientLight, value => AmbientLight = value, color, 20f)
                        .SetEase(Ease.Linear));
                    sequence.Play();
                })
                .AddToScene();
        }

        private Color AmbientLight
        {
            get => RenderSettings.ambientLight;
            set
            {
                // Tweens can outlive this object. After Dispose their writes are ignored here.
                if (!_disposed)
                {
                    RenderSettings.ambientLight = value;
                }
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
