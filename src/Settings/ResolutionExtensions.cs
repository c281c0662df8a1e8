/*
 * Extension helpers for UnityEngine.Resolution: a pixel count for comparing sizes, and a string
 * form of width, height and refresh-rate ratio that TryParse reads back for persistence.
 */
using UnityEngine;

namespace RALVALOR.Game.Settings
{
    public static class ResolutionExtensions
    {
        public static int GetPixels(this Resolution resolution)
        {
            // Width times height, for example 1920 × 1080 = 2,073,600.
            return resolution.width * resolution.height;
        }
        
        public static string ToPersistenceString(this Resolution resolution)
        {
            // Width "x" height, a dash, then numerator "," denominator: 1920×1080 with a
            // 60000/1001 ratio gives "1920x1080-60000,1001".
            return $"{resolution.width}x{resolution.height}-{resolution.refreshRateRatio.numerator},{resolution.refreshRateRatio.denominator}";
        }

        public static bool TryParse(string persistenceString, out Resolution resolution)
        {
            // Null input, missing parts or non-numeric text all end in the catch; parts beyond
            // those read are ignored.
            try
            {
                string[] resolutionValues = persistenceString.Split("-");
                string[] dimensions = resolutionValues[0].Split("x");
                string[] refreshRateRatio = resolutionValues[1].Split(",");

                RefreshRate refreshRate = new RefreshRate
                {
                    denominator = uint.Parse(refreshRateRatio[1]),
                    numerator = uint.Parse(refreshRateRatio[0])
                };
                
                resolution = new Resolution
                {
                    width = int.Parse(dimensions[0]),
                    height = int.Parse(dimensions[1]),
                    refreshRateRatio = refreshRate
                };
                return true;
            }
            catch
            {
                // Failure returns false with a default Resolution, never a partly filled one.
                resolution = default;
                return false;
            }
        }
    }
}
