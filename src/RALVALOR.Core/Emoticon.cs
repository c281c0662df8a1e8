using RALVALOR.Core.Util;

namespace RALVALOR.Core
{
    /// <summary>
    /// The small pictures that texts show inline.
    /// </summary>
    public enum Emoticon
    {
        Fear,
        Discontent,
        Influence,
        Question
    }

    public static class EmoticonSpriteExtensions
    {
        /// <summary>
        /// The rich-text tag of the emoticon's sprite.
        /// </summary>
        public static string ToSprite(this Emoticon emoticon)
        {
            return $"<sprite name=\"{emoticon.ToKebabCase()}\">";
        }
    }
}
