/*
 * Drives a sun light: every frame after setup it turns this transform and the light to follow the
 * sunlight service's sun progress, and it tweens the light's intensity and color from the
 * effective graphics profile. Setup waits for the first Update in which the injected sunlight
 * service is set. It then subscribes to intensity and color and starts watching the camera's
 * strategy-view toggle. Entering strategy view fades the light to zero and tweens ambient lighting
 * to a fixed color; leaving restores the remembered intensity and ambient color. Awake randomizes
 * the cookie offset and uses a static cookie texture where a custom render texture cookie is not
 * supported.
 */
using System;
using DG.Tweening;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Camera;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class SunlightEntity : MonoBehaviour
    {
        /// <summary>
        /// Fixed X pitch of the light, applied in Awake and again on every angle update.
        /// </summary>
        [SerializeField]
        private int sunAngleAtNoon = 30;

        /// <summary>
        /// Degrees kept off the horizon at both ends of the day; the sweep between dawn and dusk
        /// covers 180 minus twice this value.
        /// </summary>
        [SerializeField]
        private int sunAngleAtDawn = 10;

        [SerializeField]
        private float rotationCorrectionFactor = 4.5f;

        /// <summary>
        /// When false, Awake's rotation is kept and the per-frame sun rotation is skipped.
        /// </summary>
        [SerializeField] 
        private bool updateAngles = true;
        
        [SerializeField]
        private Light lightComponent;
    
        [SerializeField]
        private Texture2D staticLightCookieTexture;
    
        [SerializeField]
        private UniversalAdditionalLightData lightData;

        [SerializeField]
        private float strategyViewLightToggleDuration = 0.5f;
        
        [Header("Strategy view")]
        [SerializeField]
        private Color strategyViewAmbientLightingColor;
        
        [SerializeField]
        private float ambientColorChangeDuration;

        /// <summary>
        /// Injected fields are null until injection runs, which is why Update checks the sunlight
        /// service before anything else.
        /// </summary>
        [Inject] private ISunlightService _sunlightService;
        [Inject] private IGraphicsProfilesService _graphicsProfilesService;
        [Inject] private CameraController _cameraController;

        /// <summary>
        /// Makes the subscriptions in Update happen once; they are tied to this component's
        /// lifetime by AddTo.
        /// </summary>
        private bool _initialized;
        private Color _lastAmbientLightColor;
        private float _originalIntensity;
        /// <summary>
        /// Holds only the strategy-view intensity tween; the profile-driven intensity tween lives
        /// in a separate local.
        /// </summary>
        private Sequence _intensitySequence;

        private void Awake()
        {
            // Sets the light's starting pitch before the first angle update overwrites the Z
            // component.
            lightComponent.transform.localRotation = Quaternion.Euler(sunAngleAtNoon, 0, 0);
            lightData.lightCookieOffset = new Vector2(UnityEngine.Random.Range(0f, 100f), UnityEngine.Random.Range(0f, 100f));

            // Evaluated once in Awake, so the cookie choice is fixed for this object's life.
            if (!CustomRenderTextureAsLightCookieIsSupported)
            {
                lightComponent.cookie = staticLightCookieTexture;
            }
        }

        private void Update()
        {
            if (_sunlightService == null)
            {
                return;
            }

            if (!_initialized)
            {
                _initialized = true;

                InitializeLightIntensity();
                InitializeLightColor();

                // StartWith(false) applies the normal-view state once at setup, before any real
                // toggle arrives.
                _cameraController.OnStrategyViewStartChangedAsObservable()
                    .StartWith(false)
                    .Subscribe(OnStrategyViewChanged)
                    .AddTo(this);
            }

            UpdateAngles();
        }

        private void UpdateAngles()
        {
            if (!updateAngles) return;
            
            // Maps SunAngleY onto a Z angle. With dawn 10: 0 gives -80, 0.5 gives 0, and 1 gives
            // 80.
            var sunAngle = sunAngleAtDawn - 90 + (_sunlightService.SunAngleY * (180 - (sunAngleAtDawn * 2)));

            var newRotation = Quaternion.Euler(0, 0, sunAngle);

            transform.rotation = newRotation;

            var lightAngle = 90 - sunAngle;
            // The correction is zero at noon and largest halfway to the horizon. At sunAngle -45,
            // sin(90°) is 1, so with factor 4.5 the light yaws 4.5 degrees. At sunAngle -80,
            // sin(20°) times 4.5 is about 1.5.
            var lightRotationAngleModifier = Mathf.Sin((sunAngle + 90) * 2 * Mathf.PI / 180) * rotationCorrectionFactor;

            lightComponent.transform.localRotation = Quaternion.Euler(sunAngleAtNoon, 0, lightAngle - lightRotationAngleModifier);
        }

        private void OnStrategyViewChanged(bool inStrategyView)
        {
            ToggleLightIntensity(inStrategyView);
            ToggleAmbientColor(inStrategyView);
        }

        private void ToggleLightIntensity(bool active)
        {
            // The intensity is captured only when entering strategy view with no toggle tween
            // running, so a value from partway through a fade is never remembered.
            if (active && _intensitySequence == null)
            {
                _originalIntensity = lightComponent.intensity;
            }

            var newIntensity = active ? 0 : _originalIntensity;

            // If the new intensity is close enough to the current intensity, do nothing
            if (Math.Abs(lightComponent.intensity - newIntensity) < 0.001f)
            {
                // Also covers the StartWith(false) call at setup, when the light already sits at
                // its original intensity.
                return;
            }

            // Kills any toggle tween still running so two tweens never drive intensity at once.
            _intensitySequence?.Kill();

            // SetUpdate(true) makes the fade ignore Time.timeScale.
            _intensitySequence = DOTween.Sequence();
            _intensitySequence
                .Append(lightComponent.DOIntensity(newIntensity, strategyViewLightToggleDuration).SetEase(Ease.Linear))
                .SetUpdate(true);

            // Clearing the field lets the next entry into strategy view capture the intensity
            // again.
            _intensitySequence.OnComplete(() => _intensitySequence = null);
            _intensitySequence.Play();
        }

        private void ToggleAmbientColor(bool active)
        {
            var startValue = RenderSettings.ambientLight;
            var endValue = active ? strategyViewAmbientLightingColor : _lastAmbientLightColor;
            
            // The getter returns the captured start color, so the tween interpolates from the
            // ambient color at the moment of the toggle.
            var twn = DOTween.To(() => startValue, color =>
                {
                    RenderSettings.ambientLight = color;
                }, endValue, ambientColorChangeDuration)
                .SetUpdate(true);
            
            twn.Play();

            // Only entering strategy view saves the restore target; leaving tweens back to it.
            if (active) _lastAmbientLightColor = startValue;
        }

        /// <summary>
        /// Both streams scale the profile intensity by the integer time-of-day multiplier.
        /// Initialization is applied at once and recorded as the original intensity; later changes
        /// tween over 20 seconds.
        /// </summary>
        private void InitializeLightIntensity()
        {
            // This is to synchronously initialize the intensity
            _graphicsProfilesService.EffectiveProfile.Sunlight.OnIntensityInitializedAsObservable()
                .Select(intensity => TimeOfDayIntensityMultiplier(_sunlightService.TimeOfDay) * intensity)
                .Subscribe(intensity =>
                {
                    lightComponent.intensity = intensity;
                    _originalIntensity = intensity;
                })
                .AddTo(this);

            Sequence sequence = null;

            // This is to subsequently change the intensity
            _graphicsProfilesService.EffectiveProfile.Sunlight.OnIntensityChangedAsObservable()
                .SmartObserveOnMainThread()
                .Select(intensity => TimeOfDayIntensityMultiplier(_sunlightService.TimeOfDay) * intensity)
                .DistinctUntilChanged()
                .Subscribe(intensity =>
                {
                    // Skips a tween when the scaled value already matches the light within 0.001.
                    if (Math.Abs(lightComponent.intensity - intensity) < 0.001f)
                    {
                        return;
                    }

                    // The local sequence is captured by the closure, so each new value kills the
                    // previous 20-second tween and continues from the current intensity.
                    sequence?.Kill();

                    sequence = DOTween.Sequence();
                    sequence
                        .Append(lightComponent.DOIntensity(intensity, 20)
                            .SetEase(Ease.Linear));

                    sequence.OnComplete(() => sequence = null);
                    sequence.Play();
                })
                .AddTo(this);
        }

        private static int TimeOfDayIntensityMultiplier(TimeOfDay timeOfDay)
        {
            return timeOfDay.ToLightIntensity();
        }

        private void InitializeLightColor()
        {
            // The initial color is set directly; later color changes fade over 20 seconds, each
            // replacing the previous fade.
            _graphicsProfilesService.EffectiveProfile.Sunlight.OnColorInitializedAsObservable()
                .Subscribe(color => lightComponent.color = color)
                .AddTo(this);

            Sequence sequence = null;
            _graphicsProfilesService.EffectiveProfile.Sunlight.OnColorChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(color =>
                {
                    sequence?.Kill();

                    sequence = DOTween.Sequence();
                    sequence.Append(lightComponent.DOColor(color, 20).SetEase(Ease.Linear));

                    sequence.OnComplete(() => sequence = null);
                    sequence.Play();
                }).AddTo(this);

            // Records the scene's ambient color at setup. The StartWith(false) toggle then tweens
            // ambient to this same color.
            _lastAmbientLightColor = RenderSettings.ambientLight;
        }

        private static bool CustomRenderTextureAsLightCookieIsSupported =>
            Application.platform.SupportsCustomRenderTextureAsLightCookie();
    }
}
