/*
 * Lists the game's languages and maps each one to its locale code and to its name keys in the
 * Settings table.
 */
using System;

namespace RALVALOR.Core.Localization
{
    public enum Language
    {
        English,
        French,
        German,
        Spanish,
        SimplifiedChinese,
        Japanese
    }

    public static class LanguageExtensions
    {
        public static string ToLocaleCode(this Language language)
        {
            // Any value outside the listed members, such as a cast int, throws
            // ArgumentOutOfRangeException rather than returning a code.
            return language switch
            {
                Language.English => "en",
                Language.French => "fr",
                Language.German => "de",
                Language.Spanish => "es",
                Language.SimplifiedChinese => "zh-Hans",
                Language.Japanese => "ja",
                _ => throw new ArgumentOutOfRangeException(nameof(language), language, null)
            };
        }

        public static LocaKey ToNameLocaKey(this Language language)
        {
            // The key comes from the member's name, so German gives language.German.name; renaming
            // a member changes its keys.
            return new LocaKey(TableReferenceId.Settings, $"language.{language}.name");
        }

        /// <summary>
        /// The language's name in the language itself, as it is offered in the selection.
        /// </summary>
        public static LocaKey ToSelectionLocaKey(this Language language)
        {
            return new LocaKey(TableReferenceId.Settings, $"language.{language}.selection");
        }
    }
}
