/*
 * Controls emission on one sprite renderer, or on every renderer under a composite object.
 * Initialize gathers the renderers and keeps the first renderer's shared material as the emissive
 * one, which SetEmission swaps with a plain building material. SetActive fades the base intensity
 * between the inactive and active values. UpdateFlicker, run each frame, swings an extra offset
 * between 0 and a random amplitude while active and emitting. The applied intensity is the base
 * plus that offset.
 */
using DG.Tweening;
using NaughtyAttributes;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities.Buildings
{
    [System.Serializable]
    public class EmissionSprite
    {
        [Header("Settings")] 
        [SerializeField] private float activeIntensity = 6;
        [MinAttribute(0.1f)]
        [SerializeField] private float inactiveIntensity = 0.1f;

        [Header("Animation")]
        [SerializeField] private float intensityChangeTime = 0.2f;
        
        [Header("Components")] 
        [SerializeField] private bool isComposite;
        [AllowNesting]
        [HideIf("isComposite")]
        [SerializeField] private SpriteRenderer spriteRenderer;
        [AllowNesting]
        [ShowIf("isComposite")]
        [SerializeField] private GameObject compositeObject;
        
        [Header("Color")] 
        [SerializeField] private bool overrideColor;
        [AllowNesting] 
        [ShowIf("overrideColor")] 
        [SerializeField] private Color color = Color.white;
        
        [Header("Flicker")] 
        [SerializeField] private bool hasFlicker;

        [AllowNesting] 
        [ShowIf("hasFlicker")]
        [SerializeField] private float flickerFrequency = 0.5f;

        [AllowNesting] 
        [ShowIf("hasFlicker")]
        [SerializeField] private float flickerFrequencyDeviation = 0.1f;

        [AllowNesting] 
        [ShowIf("hasFlicker")]
        [SerializeField] private float flickerAmplitude = 3f;

        [AllowNesting] 
        [ShowIf("hasFlicker")]
        [SerializeField] private float flickerAmplitudeDeviation = 0.5f;

        /// <summary>
        /// Base intensity, set by the SetActive tween through the Intensity setter.
        /// </summary>
        private float _intensity;

        private bool _canFlicker;
        private float _intensityOffset;

        /// <summary>
        /// The start and end of the current flicker leg, interpolated by UpdateFlicker.
        /// </summary>
        private float _lastIntensityOffset;
        
        private float _flickerTimer;

        private float _targetIntensityOffset;
        /// <summary>
        /// Despite the name, this is the duration in seconds of one flicker leg.
        /// </summary>
        private float _offsetFrequency;

        private Material _originalMaterial;
        private bool _hasEmission;

        private SpriteRenderer[] SpriteRenderers { get; set; }
        
        /// <summary>
        /// The offset counts only once a fade-in has finished.
        /// </summary>
        private float IntensityOffset => !_canFlicker ? 0 : _intensityOffset; 
        
        public void Initialize()
        {
            // At least one renderer is required, because the first one's material is read below.
            SpriteRenderers = isComposite 
                ? compositeObject.GetComponentsInChildren<SpriteRenderer>()
                : new [] { spriteRenderer };
            
            SetColor();
            _originalMaterial = SpriteRenderers[0].sharedMaterial;
        }

        private void SetColor()
        {
            if (overrideColor)
            {
                SpriteRenderers.ForEach(sr => sr.SetEmissionColor(color));
            }
        }

        public void SetActive(bool active)
        {
            // Activating fades from 0.1 to 6 over 0.2 s with the defaults. Flicker is suspended
            // during the fade and starts only after a fade to active completes.
            float from = active ? inactiveIntensity : activeIntensity;
            float to = active ? activeIntensity : inactiveIntensity;

            _canFlicker = false;
            DOVirtual.Float(from, to, intensityChangeTime, value => Intensity = value)
                .OnComplete(() =>
                {
                    if (active)
                    {
                        StartFlicker();
                    }

                    _canFlicker = active;
                });
        }
        
        public void SetEmission(bool emission)
        {
            _hasEmission = emission;

            // With emission off, every renderer gets the material from MaterialId.Building; with
            // it on, they get back the material captured in Initialize.
            Material material = _hasEmission
                ? _originalMaterial
                : MaterialId.Building.ToMaterial();
            SpriteRenderers.ForEach(sr => sr.material = material);
        }

        public void UpdateFlicker()
        {
            if (!hasFlicker || !_canFlicker || !_hasEmission)
            {
                return;
            }

            // With frequency 0.5 and a rolled deviation of 0.05, a leg lasts 0.55 s. After 0.275 s
            // the fraction is 0.5, and the offset sits halfway between its endpoints.
            float lerpFraction = _flickerTimer / _offsetFrequency;
            if (lerpFraction >= 1)
            {
                // At the end of a leg the offset snaps to its target and the next leg is rolled.
                _intensityOffset = _targetIntensityOffset;
                StartFlicker();
                lerpFraction = 0;
            }

            _intensityOffset = Mathf.Lerp(_lastIntensityOffset, _targetIntensityOffset, lerpFraction);
            
            _flickerTimer += Time.deltaTime;

            UpdateIntensity();
        }

        private void StartFlicker()
        {
            _lastIntensityOffset = _intensityOffset;
            _flickerTimer = 0;

            float newOffset = Random.Range(0f, flickerAmplitudeDeviation);
            // Legs alternate between rising and falling. From 0 the target is the amplitude plus a
            // random extra, for example 3 + 0.2 = 3.2, and from any positive offset it is 0.
            _targetIntensityOffset = _intensityOffset > 0 ? 0 : flickerAmplitude + newOffset;

            float newFrequency = Random.Range(0f, flickerFrequencyDeviation);
            _offsetFrequency = flickerFrequency + newFrequency;
        }

        public float Intensity
        {
            // UpdateIntensity pushes this summed value to every renderer, so both a base change
            // and a flicker step refresh the sprites.
            get => _intensity + IntensityOffset;
            set
            {
                _intensity = value;
                UpdateIntensity();
            }
        }
        
        private void UpdateIntensity()
        {
            SpriteRenderers.ForEach(sr => sr.SetEmissionIntensity(Intensity));
        }
    }
}
