// Stand-in for Unity Localization (ILocalesProvider, LocalesProvider, IStartupLocaleSelector, FallbackBehavior), see README.md.
using System.Collections.Generic;

namespace UnityEngine.Localization.Settings
{
    public enum FallbackBehavior
    {
        UseProjectSettings,
        DontUseFallback,
        UseFallback
    }

    public interface ILocalesProvider
    {
        List<Locale> Locales { get; }

        // A string converts to LocaleIdentifier, so GetLocale("en") works too.
        Locale GetLocale(LocaleIdentifier id);
    }

    public interface IStartupLocaleSelector
    {
        // The locale to start with, or null to ask the next selector.
        Locale GetStartupLocale(ILocalesProvider availableLocales);
    }

    public class LocalesProvider : ILocalesProvider
    {
        private readonly List<Locale> m_Locales = new List<Locale>();

        internal LocalesProvider()
        {
        }

        public List<Locale> Locales => m_Locales;

        public Locale GetLocale(LocaleIdentifier id)
        {
            foreach (Locale locale in m_Locales)
            {
                if (locale.Identifier.Equals(id))
                {
                    return locale;
                }
            }

            return null;
        }
    }
}
