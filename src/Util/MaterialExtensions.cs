/*
 * Material helpers that check for a shader property by id and tween a float property with DOTween.
 */
using DG.Tweening;
using UnityEngine;

namespace RALVALOR.Game.Util
{
    public static class MaterialExtensions
    {
        /// <summary>
        /// In C# overload resolution an instance method beats an extension method, so this call
        /// binds to Material.HasProperty and not to itself.
        /// </summary>
        public static bool HasProperty(this Material material, int propertyId)
        {
            return material.HasProperty(propertyId);
        }

        public static void LerpFloatProperty(this Material material,
            int propertyId,
            float start,
            float end,
            float t,
            bool useUnscaledDeltaTime = true
        )
        {
            // Throws UnityException when the property is missing. Otherwise it tweens from start,
            // not from the current value, to end over t seconds, on unscaled time by default.
            if (!material.HasProperty(propertyId))
            {
                throw new UnityException($"Material {material.name} does not have property with id {propertyId}");
            }

            DOTween.To(() => start, x => material.SetFloat(propertyId, x), end, t)
                .SetUpdate(useUnscaledDeltaTime)
                .Play();
        }
    }
}
