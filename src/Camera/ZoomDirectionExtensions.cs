/*
 * Converts between scroll input and zoom direction: positive scroll is inwards and negative scroll
 * is outwards.
 */
using System;

namespace RALVALOR.Game.Camera
{
  public static class ZoomDirectionExtensions
  {
    /// <summary>
    /// Inwards gives -1 and any other direction gives +1.
    /// </summary>
    public static float GetNumericValue(this ZoomDirection direction) => direction switch
    {
      ZoomDirection.Inwards => -1f,
      _ => 1f
    };

    public static ZoomDirection GetDirection(this float scrollValue)
    {
      if (scrollValue > 0f) return ZoomDirection.Inwards;
      if (scrollValue < 0f) return ZoomDirection.Outwards;
      // Zero scroll has no direction and throws. IsInwards and IsOutwards both return false for
      // it.
      throw new ArgumentException("ScrollValue cannot be 0");
    }

    public static bool IsInwards(this float scrollValue) => scrollValue > 0f;
    public static bool IsOutwards(this float scrollValue) => scrollValue < 0f;
  }
}
