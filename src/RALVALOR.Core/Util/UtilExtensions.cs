using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace RALVALOR.Core.Util
{
    public static class UtilExtensions
    {
        /// <summary>
        /// The game's text colors, by the name that texts use as a tag (&lt;red&gt;...&lt;/red&gt;).
        /// </summary>
        private static readonly Dictionary<string, string> TextColors = new()
        {
            { "red", "#E0533D" },
            { "green", "#7DC45A" },
            { "orange", "#F2A13A" },
            { "white", "#FFFFFF" },
            { "base-dark", "#8A7D6E" },
            { "base-light", "#E8DFCF" }
        };

        private static readonly Regex ColorTag = new("<(/?)(" + string.Join("|", TextColors.Keys) + ")>");

        /// <summary>
        /// Turns the color tags of a localized text into rich-text colors.
        /// </summary>
        public static string ReplaceColors(this string text)
        {
            return ColorTag.Replace(text, match => match.Groups[1].Value == "/"
                ? "</color>"
                : $"<color={TextColors[match.Groups[2].Value]}>");
        }

        public static string ToWhite(this string text) => text.ToColor("white");

        public static string ToRed(this string text) => text.ToColor("red");

        public static string ToGreen(this string text) => text.ToColor("green");

        public static string ToOrange(this string text) => text.ToColor("orange");

        /// <summary>
        /// Secondary text, on light backgrounds.
        /// </summary>
        public static string ToBaseDark(this string text) => text.ToColor("base-dark");

        /// <summary>
        /// Secondary text, on dark backgrounds.
        /// </summary>
        public static string ToBaseLight(this string text) => text.ToColor("base-light");

        public static string ToH1(this string text) => $"<style=\"h1\">{text}</style>";

        public static string ToH2(this string text) => $"<style=\"h2\">{text}</style>";

        public static string ToItalic(this string text) => $"<i>{text}</i>";

        /// <summary>
        /// A change, green when it is negative and red when it is positive (signed).
        /// </summary>
        public static string ColorizeNegativeIsGood(this float value, string format = "0") => value.ColorizeSigned(format, value < 0f, value > 0f);

        /// <summary>
        /// A fear value: red when there is fear.
        /// </summary>
        public static string ColorizeFear(this float fear) => fear > 0f ? fear.ToString("0", CultureInfo.InvariantCulture).ToRed() : fear.ToString("0", CultureInfo.InvariantCulture);

        /// <summary>
        /// A change of fear, signed: red when fear grows, green when it falls.
        /// </summary>
        public static string ColorizeFearChange(this float change, string format = "0.00") => change.ColorizeNegativeIsGood(format);

        public static string AddNewLineIfNotEmpty(this string text) => string.IsNullOrEmpty(text) ? text : text + "\n";

        public static string WrapIfNotEmpty(this string text, Func<string, string> wrap) => string.IsNullOrEmpty(text) ? text : wrap(text);

        public static StringBuilder AppendNewLine(this StringBuilder builder) => builder.Append('\n');

        public static string JoinNonEmpty(this IEnumerable<string> texts, string separator) =>
            string.Join(separator, texts.Where(text => !string.IsNullOrEmpty(text)));

        /// <summary>
        /// The element the offset away from the current one, round the list (from one not in the list, counted from
        /// just before the first).
        /// </summary>
        internal static T AtOffset<T>(this IReadOnlyList<T> list, T current, int offset)
        {
            int index = list.ToList().IndexOf(current);
            return list[((index + offset) % list.Count + list.Count) % list.Count];
        }

        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (T element in enumerable)
            {
                action(element);
            }
        }

        /// <summary>
        /// Lore is set apart from the rules texts in italics.
        /// </summary>
        public static string ToLore(this string text)
        {
            return text.ToItalic();
        }

        public static string ToAllcaps(this string text)
        {
            return $"<allcaps>{text}</allcaps>";
        }

        private static string ToColor(this string text, string color) => $"<color={TextColors[color]}>{text}</color>";

        internal static string ColorizeSigned(this float value, string format, bool good, bool bad)
        {
            string text = (value > 0f ? "+" : "") + value.ToString(format, CultureInfo.InvariantCulture);
            return good ? text.ToGreen() : bad ? text.ToRed() : text;
        }

        public static StringBuilder AppendNewLineIfNotEmpty(this StringBuilder builder)
        {
            return builder.Length > 0 ? builder.AppendLine() : builder;
        }

        /// <summary>
        /// "SomeName2" as "some-name2"; with digits permitted as words of their own, as "some-name-2".
        /// </summary>
        public static string ToKebabCase(this string text, bool permitDigits = false)
        {
            string pattern = permitDigits
                ? "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])|(?<=[A-Za-z])(?=[0-9])"
                : "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])";
            return Regex.Replace(text, pattern, "-").Replace('_', '-').ToLowerInvariant();
        }

        public static string ToKebabCase(this Enum value, bool permitDigits = false)
        {
            return Enums.NameOf(value).ToKebabCase(permitDigits);
        }

        /// <summary>
        /// The unit vector that points from this point to the other one (zero if both are the same).
        /// </summary>
        public static Vector3 DirectionTo(this Vector3 from, Vector3 to)
        {
            return (to - from).normalized;
        }

        public static bool IsNan(this Vector3 vector)
        {
            return float.IsNaN(vector.x) || float.IsNaN(vector.y) || float.IsNaN(vector.z);
        }

        public static Vector3 WithX(this Vector3 vector, float x)
        {
            return new Vector3(x, vector.y, vector.z);
        }

        public static Vector3 WithY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
        }

        public static Vector3 AddY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, vector.y + y, vector.z);
        }

        /// <summary>
        /// Whether lights can use custom render textures as cookies on the platform (not with macOS's Metal).
        /// </summary>
        public static bool SupportsCustomRenderTextureAsLightCookie(this RuntimePlatform platform)
        {
            return platform is not (RuntimePlatform.OSXEditor or RuntimePlatform.OSXPlayer);
        }

        /// <summary>
        /// The tile that a point of the world lies on.
        /// </summary>
        public static Position ToPosition(this Vector3 point)
        {
            return Position.At(point);
        }
    }
}
