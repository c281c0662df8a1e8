using UnityEngine;

namespace RALVALOR.Game.Util
{
  public static class ColorExtensions
  {
    public static Color WithAlpha(this Color color, float alpha)
    {
      return new Color(color.r, color.g, color.b, alpha);
    }
    
    public static Color SetIntensity(this Color color, float intensity)
    {
      // Only the RGB direction is kept. Black has no direction and stays black at any intensity.
      Vector3 hdrRgb = new Vector3(color.r, color.g, color.b).normalized; // normalized RGB values
      var alpha = color.a; // Preserve the alpha (transparency)
      
      // For example, (1, 1, 0) at intensity 2 gives about (1.41, 1.41, 0).
      var newColor = hdrRgb * intensity; // Scale the normalized RGB by the desired intensity
      return new Color(newColor.x, newColor.y, newColor.z, alpha);
    }
    
    /// <summary>
    /// Converts 0 to 255 channel values to 0 to 1; alpha is assumed already in range. For example,
    /// r = 255 becomes 1.
    /// </summary>
    public static Color NormalizeValues(this Color color)
    {
      return new Color(color.r / 255, color.g / 255, color.b / 255, color.a);
    }
  }
}
