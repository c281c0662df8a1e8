namespace RALVALOR.Core.Models.Buildings.Assignments
{
    public static class EmoticonExtensions
    {
        /// <summary>
        /// The rich-text sprite of an emoticon.
        /// </summary>
        public static string ToSprite(Emoticon emoticon)
        {
            return EmoticonSpriteExtensions.ToSprite(emoticon);
        }
    }
}
