using System;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Buildings.Assignments
{
    public static class EmoticonExtensions
    {
        /// <summary>
        /// The rich-text sprite of an emoticon (a value of <see cref="Emoticon"/>).
        /// </summary>
        public static string ToSprite(Enum emoticon)
        {
            return $"<sprite name=\"{emoticon.ToKebabCase()}\">";
        }
    }
}
