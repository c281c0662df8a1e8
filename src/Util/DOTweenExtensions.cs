/*
 * Adds DOTween fade helpers for a sprite renderer, TMP text, a canvas group and a video player.
 * Each one wraps DOTween.To with a getter and setter lambda bound to the component. The tween
 * reads the current value as its start and moves it to the target over the given duration.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine.Video;

namespace RALVALOR.Game.Util
{
  public static class DOTweenExtensions
  {
    public static TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> DOFade(
      this SpriteRenderer spriteRenderer,
      float alpha,
      float duration)
    {
      // The target color is computed once, when the tween is created, so RGB changes made to the
      // sprite during the tween are overwritten by the original RGB.
      return DOTween.To(
        () => spriteRenderer.color,
        value => spriteRenderer.color = value,
        spriteRenderer.color.WithAlpha(alpha),
        duration);
    }
    
    public static TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> DOFadeColor(
      this TMP_Text text,
      Color color,
      float duration)
    {
      // Tweens all four channels to the given color, so it changes hue as well as alpha.
      return DOTween.To(
        () => text.color,
        value => text.color = value,
        color,
        duration);
    }
    
    public static TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> DOFadeAlpha(
      this CanvasGroup canvasGroup,
      float alpha,
      float duration)
    {
      return DOTween.To(
        () => canvasGroup.alpha,
        value => canvasGroup.alpha = value,
        alpha,
        duration);
    }
    
    public static TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> DOFadeAlpha(
      this VideoPlayer videoPlayer,
      float alpha,
      float duration)
    {
      // Animates targetCameraAlpha, the player's opacity when it renders to a camera.
      return DOTween.To(
        () => videoPlayer.targetCameraAlpha,
        value => videoPlayer.targetCameraAlpha = value,
        alpha,
        duration);
    }
  }
}
