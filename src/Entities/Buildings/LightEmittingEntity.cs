/*
 * Drives a building's fire light, ambient spot light and fire visual effect from the injected
 * LightEmitting model. Each target value is derived from the model's radius through the serialized
 * multipliers, offsets and caps. Start either hides everything while the building is only being
 * placed, or sets starting values and subscribes to effective-radius changes. On each distinct
 * change, any running DOTween sequence is killed and replaced by one that tweens every light
 * property and the fire size toward the new values. LightEmitting and Mode must be assigned before
 * Start runs, because every derived value reads them.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Time;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.FX;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.VFX;
using Zenject;

namespace RALVALOR.Game.Entities.Buildings
{
    public class LightEmittingEntity : MonoBehaviour
    {
        /// <summary>
        /// Resolved once per class so the GetFloat and SetFloat calls during fire-size tweens pass
        /// a cached id instead of the property name.
        /// </summary>
        private static readonly int FireSizeProperty = Shader.PropertyToID("FireSize");

        [SerializeField]
        private float lightAnimationDuration = 0.25f;
        
        /// <summary>
        /// FireSize indexes this array by EffectiveRadius, so an unlit fire gets size 0, and with
        /// the default seven entries the effective radius must stay within 0 to 6.
        /// </summary>
        [SerializeField]
        private float[] fireSizes = {0f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f};
        [SerializeField]
        private float fireSizeAnimationDuration = 0.25f;

        [Header("Fire Light Range")]
        [SerializeField]
        private float fireLightRangeRadiusMultiplier = 1.5f;

        [SerializeField]
        private float fireLightRangeRadiusOffset = 9f;

        [Header("Fire Light Intensity")]
        [SerializeField]
        private float fireLightIntensityMultiplier = 1.5f;

        [SerializeField]
        private float fireLightIntensityOffset = 1.5f;

        [Header("Ambient Light Intensity")]
        [SerializeField]
        private float ambientLightIntensityRadiusMultiplier = 2f;

        [SerializeField]
        private float ambientLightIntensityRadiusOffset = 8f;

        [SerializeField]
        private float ambientLightIntensityMax = 16f;

        [Header("Ambient Light Spot Angle")]
        [SerializeField]
        private float ambientLightSpotAngleRadiusMultiplier = 20f;

        [SerializeField]
        private float ambientLightSpotAngleRadiusOffset = 100f;

        [SerializeField]
        private int ambientLightSpotAngleMax = 179;

        [Header("Lights")]
        [SerializeField]
        private Light fireLight;

        [SerializeField]
        private Light ambientLight;

        [Header("Fire")]
        [SerializeField]
        private VisualEffect fireVisualEffect;

        [SerializeField]
        private FXLightFlicker fireLightFlicker; //used to animate intensity of the fire light

        [ManualInjectIntoPrefab]
        public ILightEmitting LightEmitting { private get; set; }

        [ManualInjectIntoPrefab]
        public BuildingEntityMode Mode { protected get; set; }

        [Inject] private ITickService _tickService;

        /// <summary>
        /// An effective radius of 0 gives a range of 0 rather than the bare offset. For radius 2: 2
        /// * 1.5 + 9 = 12.
        /// </summary>
        private float FireLightRange => LightEmitting.EffectiveRadius == 0 ? 0f : LightEmitting.EffectiveRadius * fireLightRangeRadiusMultiplier + fireLightRangeRadiusOffset;

        /// <summary>
        /// This target is written to the flicker component rather than straight to the light. For
        /// radius 2: 2 * 1.5 + 1.5 = 4.5.
        /// </summary>
        private float FireLightIntensity => LightEmitting.EffectiveRadius == 0 ? 0f : LightEmitting.EffectiveRadius * fireLightIntensityMultiplier + fireLightIntensityOffset;

        /// <summary>
        /// For radius 2: 2 * 2 + 8 = 12. For radius 5: 5 * 2 + 8 = 18, which is clamped to the
        /// default maximum of 16.
        /// </summary>
        private float AmbientLightIntensity =>
            LightEmitting.EffectiveRadius == 0 ? 0f : Mathf.Clamp(LightEmitting.EffectiveRadius * ambientLightIntensityRadiusMultiplier + ambientLightIntensityRadiusOffset, 0f, ambientLightIntensityMax);

        /// <summary>
        /// Reads Radius, not EffectiveRadius, so the cone width does not fall to zero when the fire
        /// goes out. For radius 3: 3 * 20 + 100 = 160. For radius 4 the result is 180, clamped to
        /// 179.
        /// </summary>
        private float AmbientLightSpotAngle =>
            Mathf.Clamp(LightEmitting.Radius * ambientLightSpotAngleRadiusMultiplier + ambientLightSpotAngleRadiusOffset, 0f, ambientLightSpotAngleMax);

        /// <summary>
        /// A fire going out fades over lightAnimationDuration, while any lit radius animates over a
        /// fixed second.
        /// </summary>
        private float AnimationDuration => LightEmitting.EffectiveRadius == 0 ? lightAnimationDuration : 1f;

        private float FireSize => fireSizes[LightEmitting.EffectiveRadius];

        private void Start()
        {
            // Placement previews show no fire or light, and no subscription is made for them.
            if (Mode == BuildingEntityMode.BeingPlaced)
            {
                fireLight.gameObject.SetActive(false);
                ambientLight.gameObject.SetActive(false);
                fireVisualEffect.gameObject.SetActive(false);
                return;
            }

            Sequence sequence = null;
            // In the first round lights begin at full strength. Later they begin at zero, so a
            // newly built fire fades in through the tweens.
            fireLight.range = _tickService.Tick.IsFirstRound ? FireLightRange : 0f;
            fireLight.intensity = _tickService.Tick.IsFirstRound ? FireLightIntensity : 0f;
            // The flicker target is set to full strength in every round, unlike the light's own
            // intensity.
            fireLightFlicker.TargetIntensity = FireLightIntensity;
            ambientLight.intensity = _tickService.Tick.IsFirstRound ? AmbientLightIntensity : 0f;
            ambientLight.spotAngle = AmbientLightSpotAngle;
            fireVisualEffect.SetFloat(FireSizeProperty, FireSize);

            // Starting from 0 in the first round makes the first change to radius 1 count as the
            // first lighting and receive the delay below.
            var previousEffectiveRadius = _tickService.Tick.IsFirstRound ? 0 : LightEmitting.EffectiveRadius;

            LightEmitting.OnEffectiveRadiusChangedAsObservable()
                .DistinctUntilChanged()
                .SmartObserveOnMainThread()
                .Subscribe(
                    effectiveRadius =>
                    {
                        // Stops a sequence that is still running so two sequences never drive the
                        // same properties. The new tweens read current values through their
                        // getters, so they continue from wherever the killed ones stopped.
                        sequence?.Kill();

                        sequence = DOTween.Sequence();
                        // The effect is started or stopped when the sequence starts, not when it
                        // is built, so the change lines up with the tweens.
                        sequence.OnStart(
                            () =>
                            {
                                if (effectiveRadius == 0)
                                {
                                    fireVisualEffect.Stop();
                                }
                                else
                                {
                                    fireVisualEffect.Play();
                                }
                            }
                        );

                        //when torch lit for the first time, delay animation of the fire light range and ambient light because the building torch animation is not performed before the first round, and the animation start may thus not be visible otherwise
                        var animationDelay = effectiveRadius == 1 && previousEffectiveRadius == 0 ? 0.1f : 0f;

                        sequence.Insert(animationDelay, AnimateFireLightRange());
                        sequence.Insert(animationDelay, AnimateFireLightIntensity());
                        sequence.Insert(animationDelay, AnimateAmbientLightIntensity());
                        sequence.Insert(animationDelay, AnimateAmbientLightSpotAngle());
                        // Fire size is inserted at 0 and skips the first-lighting delay that the
                        // light tweens get.
                        sequence.Insert(0f, AnimateFireSize());

                        // Dropping the reference once finished means the next change only kills a
                        // sequence that is still live.
                        sequence.OnComplete(() => { sequence = null; });
                        sequence.Play();

                        previousEffectiveRadius = effectiveRadius;
                    }
                )
                .AddTo(this);
        }

        private TweenerCore<float, float, FloatOptions> AnimateFireSize()
        {
            // Every tween's end value is read from the model when the tween is built, so it
            // targets the radius current at that moment.
            return DOTween.To(() => fireVisualEffect.GetFloat(FireSizeProperty), value => fireVisualEffect.SetFloat(FireSizeProperty, value), FireSize, fireSizeAnimationDuration);
        }

        private TweenerCore<float, float, FloatOptions> AnimateFireLightRange()
        {
            return DOTween.To(() => fireLight.range, value => fireLight.range = value, FireLightRange, AnimationDuration);
        }

        private TweenerCore<float, float, FloatOptions> AnimateFireLightIntensity()
        {
            // Tweens the flicker component's target rather than fireLight.intensity, leaving the
            // flicker to set the light itself.
            return DOTween.To(() => fireLightFlicker.TargetIntensity, value => fireLightFlicker.TargetIntensity = value, FireLightIntensity, AnimationDuration);
        }

        private TweenerCore<float, float, FloatOptions> AnimateAmbientLightIntensity()
        {
            return DOTween.To(() => ambientLight.intensity, value => ambientLight.intensity = value, AmbientLightIntensity, AnimationDuration);
        }

        private TweenerCore<float, float, FloatOptions> AnimateAmbientLightSpotAngle()
        {
            return DOTween.To(() => ambientLight.spotAngle, value => ambientLight.spotAngle = value, AmbientLightSpotAngle, AnimationDuration);
        }
    } // class LightEmittingEntity
} // namespace RALVALOR.Game.Entities.Buildings
