/*
 * Sets and tweens float properties of the sprites' shaders, by ids that Shader.PropertyToID gives
 * once for all calls.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// Shader values of the game's sprites.
    /// </summary>
    public static class SpriteRendererShaderExtensions
    {
        private static readonly int InnerOutlineFadeProperty = Shader.PropertyToID("_InnerOutlineFade");
        private static readonly int EmissionIntensityProperty = Shader.PropertyToID("_EmissionIntensity");

        public static Tween AnimateInnerOutlineFade(this SpriteRenderer[] spriteRenderers, float fade, float duration)
        {
            Sequence sequence = DOTween.Sequence();
            foreach (Material material in spriteRenderers.Select(spriteRenderer => spriteRenderer.material))
            {
                // Every tween is inserted at time 0, so all renderers fade together and the
                // sequence lasts the given duration; each tween starts from its material's value
                // at the time it runs.
                sequence.Insert(0f, DOTween.To(() => material.GetFloat(InnerOutlineFadeProperty),
                    value => material.SetFloat(InnerOutlineFadeProperty, value), fade, duration));
            }

            // The sequence goes back to the caller, who can kill it or chain it.
            return sequence;
        }

        public static void SetEmissionIntensity(this SpriteRenderer spriteRenderer, float intensity)
        {
            spriteRenderer.material.SetFloat(EmissionIntensityProperty, intensity);
        }
    }
}
