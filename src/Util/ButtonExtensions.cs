/*
 * Changes only a button image's alpha, keeping its RGB, via the WithAlpha color extension.
 */
using UnityEngine.UI;

namespace RALVALOR.Game.Util
{
  public static class ButtonExtensions
  {
    public static void SetAlpha(this Button button, float alpha)
    {
      button.image.color = button.image.color.WithAlpha(alpha);
    }
  }
}
