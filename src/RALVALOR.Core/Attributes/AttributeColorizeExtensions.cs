using RALVALOR.Core.Util;

namespace RALVALOR.Core.Attributes
{
    /// <summary>
    /// The colors of need and discontent values in texts: red where they harm the tribe, green where not.
    /// </summary>
    public static class AttributeColorizeExtensions
    {
        /// <summary>
        /// Discontent from this value on is shown as high.
        /// </summary>
        public const float HighValue = 50f;

        public const int MaxNeed = 3;

        public const int MinNeed = -3;

        /// <summary>
        /// The share of a member's discontent (0 to 100) that a need brings: an unmet need (below 0) brings up to an
        /// equal part of 100 among the enabled needs, a met one nothing.
        /// </summary>
        public static float NeedToDiscontentFraction(this float need, int enabledNeeds)
        {
            return need >= 0f || enabledNeeds == 0 ? 0f : -need / -MinNeed * 100f / enabledNeeds;
        }

        public static float NeedToDiscontentFraction(this int need, int enabledNeeds)
        {
            return ((float)need).NeedToDiscontentFraction(enabledNeeds);
        }

        public static string ColorizeDiscontentFromNeed(this float fraction, int enabledNeeds)
        {
            return Colorize(fraction.ToString("0"), fraction > 0f);
        }

        public static string ColorizeNeed(this float need)
        {
            return Colorize(need.ToString("0.#"), need < 0f);
        }

        public static string ColorizeDiscontent(this float discontent)
        {
            return Colorize(discontent.ToString("0"), discontent >= HighValue);
        }

        internal static string Colorize(string text, bool harmful)
        {
            string color = harmful ? "red" : "green";
            return $"<{color}>{text}</{color}>".ReplaceColors();
        }
    }
}
