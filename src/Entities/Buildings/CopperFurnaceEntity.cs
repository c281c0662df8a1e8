/*
 * Extends the building presentation for a furnace whose fire follows the model's activatable
 * state. Smoke particle size and the fire visual effect switch instantly, while the flicker
 * light's target intensity fades with a DOTween sequence. Both subscriptions are made after
 * base.Start in every Mode, so Building must be set even for a preview. Neither subscription is
 * moved to the main thread, and both are disposed with the component.
 */
using DG.Tweening;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.FX;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.VFX;
using Zenject;

namespace RALVALOR.Game.Entities.Buildings
{
    public class CopperFurnaceEntity : BuildingEntity
    {
        [SerializeField] private ParticleSystem smokeParticleSystem;
        [SerializeField] private VisualEffect fireVisualEffect;
        [SerializeField] private FXLightFlicker fireLightFlicker;

        /// <summary>
        /// Fading out waits this delay first; fading in starts at once.
        /// </summary>
        [SerializeField] private float ovenLightSourceIntensityAnimationDelayOff = 0.25f;
        [SerializeField] private float ovenLightSourceIntensityAnimationDurationOn = 2f;
        [SerializeField] private float ovenLightSourceIntensityAnimationDurationOff = 0.5f;

        public override void Start()
        {
            base.Start();
            
            // These run regardless of Mode, unlike the base subscriptions, which are made only for
            // constructed buildings.
            AnimatedSmokeBasedOnActive();
            AnimateOvenLightBasedOnActive();
        }

        private void AnimatedSmokeBasedOnActive()
        {
            // The authored maximum start size is read once and used as the "on" value. For
            // example, 1.5 drops to 0 when inactive and returns to 1.5 when active.
            ParticleSystem.MainModule smokeParticleMainModule = smokeParticleSystem.main;
            float smokeParticleStartSizeMax = smokeParticleMainModule.startSize.constantMax;
            
            Building.Activatable
                .OnChangedAsObservable()
                .Subscribe(active =>
                {
                    ParticleSystem.MinMaxCurve startSize = smokeParticleMainModule.startSize;
                    startSize.constantMax = active ? smokeParticleStartSizeMax : 0f;
                    // MainModule and MinMaxCurve are structs, so the edited curve has to be
                    // written back for the particle system to pick it up.
                    smokeParticleMainModule.startSize = startSize;

                    if (active)
                    {
                        fireVisualEffect.Play();
                    }
                    else
                    {
                        fireVisualEffect.Stop();
                    }

                })
                .AddTo(this);
        }

        private bool Active => Building.Activatable.Active;
        
        private void AnimateOvenLightBasedOnActive()
        {
            // The authored intensity becomes the "on" value, and the initial state is applied
            // instantly without animation.
            float ovenLightSourceIntensityStart = fireLightFlicker.TargetIntensity;
            fireLightFlicker.TargetIntensity = Active ? ovenLightSourceIntensityStart : 0;
            
            // Captured by the subscription closure. Each toggle kills the running sequence first,
            // so rapid switching never stacks fades, and OnComplete clears the reference.
            Sequence lightSequence = null;
            
            Building.Activatable
                .OnChangedAsObservable()
                .Subscribe(active =>
                {
                    float to = active ? ovenLightSourceIntensityStart : 0f;
                    // Switching off waits 0.25 s and then fades to 0 over 0.5 s. Switching on
                    // fades to the stored intensity over 2 s with no delay.
                    float delay = active ? 0f : ovenLightSourceIntensityAnimationDelayOff;
                    float duration = active ? ovenLightSourceIntensityAnimationDurationOn : ovenLightSourceIntensityAnimationDurationOff;

                    lightSequence?.Kill();

                    lightSequence = DOTween.Sequence();
                    lightSequence
                        .Insert(delay, AnimateAmbientLightIntensity(to, duration));

                    lightSequence.OnComplete(() => lightSequence = null);

                    lightSequence.Play();
                })
                .AddTo(this);
        }

        /// <summary>
        /// The tween starts from the current TargetIntensity, so an interrupted fade continues from
        /// wherever it stopped.
        /// </summary>
        private Tweener AnimateAmbientLightIntensity(float intensity, float duration)
        {
            return DOTween.To(() => fireLightFlicker.TargetIntensity, value => fireLightFlicker.TargetIntensity = value,
                intensity, duration);
        }
    }
}
