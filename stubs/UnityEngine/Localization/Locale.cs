// Stand-in for Unity Localization (UnityEngine.Localization.Locale, LocaleIdentifier): locales read from locales.txt, see README.md.
using System;
using System.Globalization;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier : IEquatable<LocaleIdentifier>
    {
        private readonly string m_Code;

        public LocaleIdentifier(string code)
        {
            m_Code = code ?? string.Empty;
        }

        public string Code => m_Code ?? string.Empty;

        // null when .NET knows no culture for the code (as Unity does for custom codes).
        public CultureInfo CultureInfo
        {
            get
            {
                if (string.IsNullOrEmpty(Code))
                {
                    return null;
                }

                try
                {
                    return CultureInfo.GetCultureInfo(Code);
                }
                catch (CultureNotFoundException)
                {
                    return null;
                }
            }
        }

        public static implicit operator LocaleIdentifier(string code)
        {
            return new LocaleIdentifier(code);
        }

        public bool Equals(LocaleIdentifier other)
        {
            return string.Equals(Code, other.Code, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is LocaleIdentifier other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Code);
        }

        public static bool operator ==(LocaleIdentifier a, LocaleIdentifier b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(LocaleIdentifier a, LocaleIdentifier b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            CultureInfo culture = CultureInfo;
            return $"{(culture != null ? culture.EnglishName : "Custom")}({Code})";
        }
    }

    public class Locale
    {
        /// <summary>
        /// Unlike Unity, where a Locale is a ScriptableObject made with Locale.CreateLocale, here
        /// it is a plain object built only inside this assembly.
        /// </summary>
        internal Locale(LocaleIdentifier identifier)
        {
            Identifier = identifier;
        }

        public LocaleIdentifier Identifier { get; }

        /// <summary>
        /// Worked out on each read and has no setter, where Unity's Locale keeps a stored name that
        /// can be assigned.
        /// </summary>
        public virtual string LocaleName
        {
            get
            {
                CultureInfo culture = Identifier.CultureInfo;
                return culture != null ? $"{culture.EnglishName} ({Identifier.Code})" : Identifier.Code;
            }
        }

        public override string ToString()
        {
            return LocaleName;
        }
    }
}
