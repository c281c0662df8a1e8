// Stand-in for Unity Localization (UnityEngine.Localization.Settings.LocalizationSettings): locales and tables from a folder, see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Localization.Pseudo;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    // Initialization runs (synchronously) on the first use of any member: it reads <folder>/locales.txt, then asks
    // StartupLocaleSelectors in order for the locale to start with (first non-null wins, else the first locale listed).
    public class LocalizationSettings
    {
        private static readonly LocalizationSettings s_Instance = new LocalizationSettings();
        private static readonly List<IStartupLocaleSelector> s_StartupLocaleSelectors = new List<IStartupLocaleSelector>();

        private static string s_TablesFolder;
        private static bool s_Initializing;
        private static bool s_Initialized;
        private static AsyncOperationHandle<LocalizationSettings> s_InitializationOperation;
        private static LocalesProvider s_AvailableLocales = new LocalesProvider();
        private static LocalizedStringDatabase s_StringDatabase = new LocalizedStringDatabase();
        private static Locale s_SelectedLocale;

        private LocalizationSettings()
        {
        }

        // Stand-in only: the folder holding locales.txt and <locale>/<TableName>.tsv. Set it before initialization;
        // setting it again drops everything loaded so the next use initializes anew.
        public static void SetTablesFolder(string folder)
        {
            s_TablesFolder = folder;
            s_Initialized = false;
            s_InitializationOperation = default;
            s_AvailableLocales = new LocalesProvider();
            s_StringDatabase = new LocalizedStringDatabase();
            s_SelectedLocale = null;
        }

        // In Unity these come from the settings asset; the host adds the game's selectors before initialization.
        public static List<IStartupLocaleSelector> StartupLocaleSelectors => s_StartupLocaleSelectors;

        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation
        {
            get
            {
                EnsureInitialized();
                return s_InitializationOperation;
            }
        }

        public static ILocalesProvider AvailableLocales
        {
            get
            {
                EnsureInitialized();
                return s_AvailableLocales;
            }
        }

        public static LocalizedStringDatabase StringDatabase
        {
            get
            {
                EnsureInitialized();
                return s_StringDatabase;
            }
        }

        public static event Action<Locale> SelectedLocaleChanged;

        // null after initialization only if no locale is listed; setting null picks the startup locale again.
        public static Locale SelectedLocale
        {
            get
            {
                EnsureInitialized();
                if (s_SelectedLocale == null && !s_Initializing && s_AvailableLocales.Locales.Count > 0)
                {
                    s_SelectedLocale = SelectStartupLocale();
                }

                return s_SelectedLocale;
            }
            set
            {
                EnsureInitialized();
                if (ReferenceEquals(s_SelectedLocale, value))
                {
                    return;
                }

                s_SelectedLocale = value;
                if (value != null)
                {
                    SelectedLocaleChanged?.Invoke(value);
                }
            }
        }

        // The first locale of locales.txt: fallback for missing tables and entries.
        internal static Locale DefaultLocale => s_AvailableLocales.Locales.Count > 0 ? s_AvailableLocales.Locales[0] : null;

        internal static string TablesFolder => s_TablesFolder;

        private static void EnsureInitialized()
        {
            if (s_Initialized || s_Initializing)
            {
                return;
            }

            // s_Initializing lets selectors run during startup read AvailableLocales or
            // SelectedLocale without re-entering initialization; SelectedLocale then returns null
            // rather than running the selectors again.
            s_Initializing = true;
            try
            {
                ReadLocales();
                s_SelectedLocale = SelectStartupLocale();
                s_InitializationOperation = AsyncOperationHandle<LocalizationSettings>.FromResult(s_Instance);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                s_InitializationOperation = AsyncOperationHandle<LocalizationSettings>.FromException(exception);
            }
            finally
            {
                s_Initializing = false;
                // Unlike Unity, a failed initialization is not tried again: it is marked done
                // either way, so until SetTablesFolder runs again members see only what was loaded
                // before the failure and InitializationOperation reports Failed.
                s_Initialized = true;
            }
        }

        private static void ReadLocales()
        {
            if (string.IsNullOrEmpty(s_TablesFolder))
            {
                throw new InvalidOperationException("LocalizationSettings: no tables folder (call LocalizationSettings.SetTablesFolder first)");
            }

            string path = Path.Combine(s_TablesFolder, "locales.txt");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException($"LocalizationSettings: {path} not found", path);
            }

            foreach (string line in File.ReadAllLines(path))
            {
                string code = line.Trim();
                // Blank lines and repeated codes are skipped; GetLocale compares codes ignoring
                // case, so after an "en" line a later "EN" line adds nothing.
                if (code.Length == 0 || s_AvailableLocales.GetLocale(code) != null)
                {
                    continue;
                }

                LocaleIdentifier identifier = new LocaleIdentifier(code);
                s_AvailableLocales.Locales.Add(PseudoLocale.IsPseudoCode(code) ? new PseudoLocale(identifier) : new Locale(identifier));
            }
        }

        private static Locale SelectStartupLocale()
        {
            foreach (IStartupLocaleSelector selector in s_StartupLocaleSelectors.ToArray())
            {
                try
                {
                    Locale locale = selector.GetStartupLocale(s_AvailableLocales);
                    if (locale != null)
                    {
                        return locale;
                    }
                }
                catch (Exception exception)
                {
                    // A selector that throws is logged and treated like one that returned null, so
                    // the next selector is asked.
                    Debug.LogException(exception);
                }
            }

            return DefaultLocale;
        }
    }
}
