/*
 * Drives shader properties of sprite materials. The brightness and add-color fade are tweened
 * together across a group of renderers, while the emission color and poison fade are set at once
 * on a single renderer.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace RALVALOR.Game.Util
{
    /// <summary>
    /// The highlight, emission and poison looks of sprites, as properties of their material's shader.
    /// </summary>
    public static class SpriteRendererExtensions
    {
        private const float HighlightDuration = 0.2f;

        /// <summary>
        /// Property IDs are looked up once, so the setters avoid a name lookup on each call.
        /// </summary>
        private static readonly int BrightnessProperty = Shader.PropertyToID("_Brightness");
        private static readonly int AddColorFadeProperty = Shader.PropertyToID("_AddColorFade");
        private static readonly int EmissionColorProperty = Shader.PropertyToID("_EmissionColor");
        private static readonly int PoisonFadeProperty = Shader.PropertyToID("_PoisonFade");

        public static Tween AnimateBrightness(this SpriteRenderer[] spriteRenderers, float brightness, float duration = HighlightDuration)
        {
            return AnimateFloat(spriteRenderers, BrightnessProperty, brightness, duration);
        }

        public static Tween AnimateAddColorFade(this SpriteRenderer[] spriteRenderers, float fade, float duration = HighlightDuration)
        {
            return AnimateFloat(spriteRenderers, AddColorFadeProperty, fade, duration);
        }

        public static void SetEmissionColor(this SpriteRenderer spriteRenderer, Color color)
        {
            spriteRenderer.material.SetColor(EmissionColorProperty, color);
        }

        public static void SetPoisonFade(this SpriteRenderer spriteRenderer, int fade)
        {
            spriteRenderer.material.SetFloat(PoisonFadeProperty, fade);
        }

        /// <summary>
        /// One tween per material, all inserted at time 0 of a single sequence, so they run in
        /// parallel and the caller can kill or await them as one.
        /// </summary>
        private static Tween AnimateFloat(SpriteRenderer[] spriteRenderers, int property, float value, float duration)
        {
            Sequence sequence = DOTween.Sequence();
            // Reading SpriteRenderer.material gives the renderer its own material instance, so the
            // change does not reach other renderers that share the material.
            foreach (Material material in spriteRenderers.Select(spriteRenderer => spriteRenderer.material))
            {
                // The getter reads the current value when the tween starts, so each material
                // animates from where it is to value.
                sequence.Insert(0f, DOTween.To(() => material.GetFloat(property), v => material.SetFloat(property, v), value, duration));
            }

            return sequence;
        }
    }
}
