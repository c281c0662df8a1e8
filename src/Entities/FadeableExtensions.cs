/*
 * Extension methods that show or hide an IFadeable's sprite renderers together with its companion
 * game objects. Fade does this with an animated fade through helper extensions, while
 * InitializeFade does it instantly by setting alpha and active state directly. Fade handles only
 * the Hidden and Visible statuses and throws on any other VisibilityStatus.
 */
using System;
using DG.Tweening;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities
{
    public static class FadeableExtensions
    {
        /// <summary>
        /// duration defaults to 1 and is passed unchanged to whichever fade helper the status
        /// selects.
        /// </summary>
        public static void Fade(this IFadeable fadeable, VisibilityStatus visibility, float duration = 1f)
        {
            switch (visibility)
            {
                case VisibilityStatus.Hidden:
                    fadeable.SpriteRenderersToFade.FadeOutAndSetInactive(fadeable.GameObjectsToToggleActiveWhenFade, duration);
                    break;
                case VisibilityStatus.Visible:
                    fadeable.SpriteRenderersToFade.SetActiveAndFadeIn(fadeable.GameObjectsToToggleActiveWhenFade, duration);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(visibility), visibility, null);
            }
        }

        /// <summary>
        /// Applies the end state of a fade with no animation. Unlike Fade, it never throws: any
        /// status other than Visible is treated as hidden.
        /// </summary>
        public static void InitializeFade(this IFadeable fadeable, VisibilityStatus visibility)
        {
            var active = visibility == VisibilityStatus.Visible;
            var alpha = active ? 1 : 0;

            foreach (var spriteRenderer in fadeable.SpriteRenderersToFade)
            {
                // Each renderer's own game object is toggled as well, so a hidden renderer is both
                // inactive and at alpha 0, and a shown one is active and at alpha 1.
                spriteRenderer.gameObject.SetActive(active);
                spriteRenderer.color = spriteRenderer.color.WithAlpha(alpha);
            }

            foreach (var gameObjectToToggleActiveWhenFade in fadeable.GameObjectsToToggleActiveWhenFade)
            {
                gameObjectToToggleActiveWhenFade.SetActive(active);
            }
        }
    }
}
