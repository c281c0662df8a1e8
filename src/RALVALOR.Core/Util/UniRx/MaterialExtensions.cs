using DG.Tweening;
using RALVALOR.Core.Time;
using UnityEngine;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// The add-color of the game's materials: a color laid over them, how strongly (fade), and their contrast.
    /// </summary>
    public static class MaterialExtensions
    {
        private static readonly int AddColorProperty = Shader.PropertyToID("_AddColor");
        private static readonly int FadeProperty = Shader.PropertyToID("_Fade");
        private static readonly int ContrastProperty = Shader.PropertyToID("_Contrast");

        public static void AddColor(this Material material, Color color, float fade, float contrast)
        {
            material.SetColor(AddColorProperty, color);
            material.SetFloat(FadeProperty, fade);
            material.SetFloat(ContrastProperty, contrast);
        }

        /// <summary>
        /// Moves the add-color to the new values within a tick, so that changes made every tick blend smoothly.
        /// </summary>
        public static Tween AnimateAddColor(this Material material, Color color, float fade, float contrast)
        {
            return DOTween.Sequence()
                .Insert(0f, DOTween.To(() => material.GetColor(AddColorProperty), value => material.SetColor(AddColorProperty, value), color, Tick.TickDuration))
                .Insert(0f, DOTween.To(material.GetFade, value => material.SetFloat(FadeProperty, value), fade, Tick.TickDuration))
                .Insert(0f, DOTween.To(material.GetContrast, value => material.SetFloat(ContrastProperty, value), contrast, Tick.TickDuration));
        }

        public static float GetFade(this Material material) => material.GetFloat(FadeProperty);

        public static float GetContrast(this Material material) => material.GetFloat(ContrastProperty);
    }
}
