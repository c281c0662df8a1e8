using RALVALOR.Core.Util;

namespace RALVALOR.Core.Localization
{
    public static class LocalizationExtensions
    {
        /// <summary>
        /// A value, signed, green when it is positive and red when it is negative.
        /// </summary>
        public static string Colorize(this float value, string format = "0") => value.ColorizeSigned(format, value > 0f, value < 0f);
    }
}
