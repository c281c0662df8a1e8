using System;
using System.Collections.Generic;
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
            { "white", "#FFFFFF" }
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
            return $"<i>{text}</i>";
        }

        public static string ToAllcaps(this string text)
        {
            return $"<allcaps>{text}</allcaps>";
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
                ? "(?<=[a-z0-9])([A-Z])|(?<=[A-Z])([A-Z][a-z])|(?<=[A-Za-z])([0-9])"
                : "(?<=[a-z0-9])([A-Z])|(?<=[A-Z])([A-Z][a-z])";
            return Regex.Replace(text, pattern, "-$1$2$3").Replace('_', '-').ToLowerInvariant();
        }

        public static string ToKebabCase(this Enum value, bool permitDigits = false)
        {
            return value.ToString().ToKebabCase(permitDigits);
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

        public static Vector3 WithY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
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
