// Stand-in for Unity Localization's SmartFormat (UnityEngine.Localization.SmartFormat.Smart): {0}, {Name}, {Name.Sub}, {0:N1}, nested {Name:{Sub}}, {Items:list:{}|, }, {Flag:yes|no}; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine.Localization.SmartFormat
{
    public static class Smart
    {
        // Placeholders: {selector} or {selector:format}. The selector is dot-separated: a leading number picks an
        // argument, names are read (case-sensitive) from the current value — an IDictionary<string, object> entry or a
        // public property/field; a selector starting with a name reads from the first argument; {} is the current
        // value. A format holding placeholders is formatted with the value as its argument; any other format goes to
        // IFormattable.ToString(format, CurrentCulture). \{ and \} are literal braces. An unknown name throws FormatException.
        public static string Format(string format, params object[] args)
        {
            if (format == null)
            {
                throw new ArgumentNullException(nameof(format));
            }

            return FormatWith(format, args ?? new object[] { null });
        }

        private static string FormatWith(string format, object[] args)
        {
            StringBuilder builder = new StringBuilder(format.Length + 16);
            int i = 0;
            while (i < format.Length)
            {
                char c = format[i];
                if (c == '\\' && i + 1 < format.Length && (format[i + 1] == '{' || format[i + 1] == '}'))
                {
                    builder.Append(format[i + 1]);
                    i += 2;
                    continue;
                }

                if (c != '{')
                {
                    builder.Append(c);
                    i++;
                    continue;
                }

                int end = FindClosingBrace(format, i);
                string placeholder = format.Substring(i + 1, end - i - 1);
                builder.Append(FormatPlaceholder(placeholder, args, format, i));
                i = end + 1;
            }

            return builder.ToString();
        }

        private static int FindClosingBrace(string format, int open)
        {
            int depth = 0;
            for (int i = open; i < format.Length; i++)
            {
                char c = format[i];
                if (c == '\\' && i + 1 < format.Length && (format[i + 1] == '{' || format[i + 1] == '}'))
                {
                    i++;
                }
                else if (c == '{')
                {
                    depth++;
                }
                else if (c == '}' && --depth == 0)
                {
                    return i;
                }
            }

            throw new FormatException($"Error parsing format string: missing '}}' for the '{{' at {open} in \"{format}\"");
        }

        private static string FormatPlaceholder(string placeholder, object[] args, string format, int position)
        {
            int colon = placeholder.IndexOf(':');
            string selector = colon >= 0 ? placeholder.Substring(0, colon) : placeholder;
            string itemFormat = colon >= 0 ? placeholder.Substring(colon + 1) : null;
            object value = Evaluate(selector.Trim(), args, format, position);

            if (itemFormat != null && itemFormat.StartsWith("list:") && value is IEnumerable items)
            {
                return FormatList(itemFormat.Substring(5), items);
            }

            if (itemFormat != null && value is bool condition && itemFormat.IndexOf('|') >= 0)
            {
                int bar = itemFormat.IndexOf('|');
                return FormatWith(condition ? itemFormat.Substring(0, bar) : itemFormat.Substring(bar + 1), args);
            }

            // Only list: and a bool's yes|no branches are recognized as formatters. Other
            // formatter names, such as plural: or cond:, are not: the text after the colon becomes
            // a nested template or goes to ToString as a .NET format string. Unity Localization's
            // SmartFormat picks those formatters by name.
            if (itemFormat != null && itemFormat.IndexOf('{') >= 0)
            {
                return FormatWith(itemFormat, new[] { value });
            }

            if (value == null)
            {
                return string.Empty;
            }

            if (value is IFormattable formattable)
            {
                return formattable.ToString(string.IsNullOrEmpty(itemFormat) ? null : itemFormat, CultureInfo.CurrentCulture);
            }

            return value.ToString();
        }

        // The list formatter, {items:list:template|separator}: each item formatted with the template, joined.
        private static string FormatList(string format, IEnumerable items)
        {
            // The template and separator split at the last '|' only. So {Items:list:{}|, | and }
            // keeps "{}|, " as the template and " and " as the separator. SmartFormat's list
            // formatter reads those extra parts as the spacer before the last item and the spacer
            // for exactly two items.
            int bar = format.LastIndexOf('|');
            string template = bar >= 0 ? format.Substring(0, bar) : format;
            string separator = bar >= 0 ? format.Substring(bar + 1) : string.Empty;
            var parts = new List<string>();
            foreach (object item in items)
            {
                parts.Add(FormatWith(template, new[] { item }));
            }

            return string.Join(separator, parts);
        }

        private static object Evaluate(string selector, object[] args, string format, int position)
        {
            object current = args.Length > 0 ? args[0] : null;
            if (selector.Length == 0)
            {
                return current;
            }

            string[] parts = selector.Split('.');
            for (int p = 0; p < parts.Length; p++)
            {
                string part = parts[p];
                if (p == 0 && int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out int index))
                {
                    if (index >= args.Length)
                    {
                        throw SelectorError(selector, format, position);
                    }

                    current = args[index];
                    continue;
                }

                if (current == null)
                {
                    return null;
                }

                if (!TryGetMember(current, part, out current))
                {
                    throw SelectorError(selector, format, position);
                }
            }

            return current;
        }

        private static bool TryGetMember(object target, string name, out object value)
        {
            if (target is IDictionary<string, object> dictionary)
            {
                return dictionary.TryGetValue(name, out value);
            }

            if (target is IDictionary plainDictionary)
            {
                if (plainDictionary.Contains(name))
                {
                    value = plainDictionary[name];
                    return true;
                }

                value = null;
                return false;
            }

            // This lookup reads only public properties and fields, so a selector naming a method,
            // such as {Name.ToUpper}, throws here. SmartFormat's reflection source also calls a
            // public method that takes no parameters.
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
            {
                value = property.GetValue(target);
                return true;
            }

            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                value = field.GetValue(target);
                return true;
            }

            value = null;
            return false;
        }

        private static FormatException SelectorError(string selector, string format, int position)
        {
            return new FormatException($"Error parsing format string: Could not evaluate the selector \"{selector}\" at {position} in \"{format}\"");
        }
    }
}
