// Stand-in for Unity Localization (LocalizedDatabase<TTable, TEntry>, LocalizedStringDatabase): tables read from files on first use, see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Localization.Pseudo;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public abstract class LocalizedDatabase<TTable, TEntry> where TTable : class where TEntry : class
    {
        public struct TableEntryResult
        {
            internal TableEntryResult(TEntry entry, TTable table)
            {
                Entry = entry;
                Table = table;
            }

            public TEntry Entry { get; }

            public TTable Table { get; }
        }

        internal LocalizedDatabase()
        {
        }

        // locale null: the selected locale. A locale without the table file gets the default locale's table.
        public virtual TTable GetTable(TableReference tableReference, Locale locale = null)
        {
            return FindTable(tableReference.TableCollectionName, locale ?? LocalizationSettings.SelectedLocale);
        }

        // Every table of the locale (with the default locale's tables the locale has no file for).
        public virtual AsyncOperationHandle<IList<TTable>> GetAllTables(Locale locale = null)
        {
            try
            {
                return AsyncOperationHandle<IList<TTable>>.FromResult(FindAllTables(locale ?? LocalizationSettings.SelectedLocale));
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return AsyncOperationHandle<IList<TTable>>.FromException(exception);
            }
        }

        // The entry of the locale's table; with fallback, a missing entry is taken from the default locale's table.
        public virtual AsyncOperationHandle<TableEntryResult> GetTableEntryAsync(TableReference tableReference, TableEntryReference tableEntryReference, Locale locale = null, FallbackBehavior fallbackBehavior = FallbackBehavior.UseProjectSettings)
        {
            try
            {
                Locale target = locale ?? LocalizationSettings.SelectedLocale;
                string tableName = tableReference.TableCollectionName;
                string key = tableEntryReference.Key;
                TTable table = FindTable(tableName, target);
                TEntry entry = table != null ? FindEntry(table, key) : null;
                Locale defaultLocale = LocalizationSettings.DefaultLocale;
                // FallbackBehavior.UseProjectSettings counts as "use fallback" here, and the
                // fallback is only the default locale. For UseProjectSettings, Unity instead
                // checks the string database's UseFallback setting, and it falls back through the
                // locale's own fallback locales.
                if (entry == null && fallbackBehavior != FallbackBehavior.DontUseFallback && defaultLocale != null && defaultLocale != target)
                {
                    TTable fallbackTable = FindTable(tableName, defaultLocale);
                    TEntry fallbackEntry = fallbackTable != null ? FindEntry(fallbackTable, key) : null;
                    if (fallbackEntry != null)
                    {
                        table = fallbackTable;
                        entry = fallbackEntry;
                    }
                }

                return AsyncOperationHandle<TableEntryResult>.FromResult(new TableEntryResult(entry, table));
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return AsyncOperationHandle<TableEntryResult>.FromException(exception);
            }
        }

        internal abstract TTable FindTable(string tableCollectionName, Locale locale);

        internal abstract IList<TTable> FindAllTables(Locale locale);

        // null if the table has no entry for the key.
        internal abstract TEntry FindEntry(TTable table, string key);
    }

    public class LocalizedStringDatabase : LocalizedDatabase<StringTable, StringTableEntry>
    {
        private const string Extension = ".tsv";

        // "<code>/<TableName>" -> the table read for it (null: no file for the locale nor the default locale).
        private readonly Dictionary<string, StringTable> m_Tables = new Dictionary<string, StringTable>(StringComparer.Ordinal);
        // file path -> table, so a table that stands in for several locales is read once.
        private readonly Dictionary<string, StringTable> m_Files = new Dictionary<string, StringTable>(StringComparer.Ordinal);

        internal LocalizedStringDatabase()
        {
        }

        internal override StringTable FindTable(string tableCollectionName, Locale locale)
        {
            if (locale == null || string.IsNullOrEmpty(tableCollectionName))
            {
                return null;
            }

            string cacheKey = locale.Identifier.Code + "/" + tableCollectionName;
            if (m_Tables.TryGetValue(cacheKey, out StringTable table))
            {
                return table;
            }

            table = null;
            foreach (LocaleIdentifier source in SourcesOf(locale))
            {
                string path = Path.Combine(LocalizationSettings.TablesFolder, source.Code, tableCollectionName + Extension);
                if (!File.Exists(path))
                {
                    continue;
                }

                if (!m_Files.TryGetValue(path, out table))
                {
                    table = StringTable.Load(path, tableCollectionName, source);
                    m_Files[path] = table;
                }

                break;
            }

            m_Tables[cacheKey] = table;
            return table;
        }

        internal override IList<StringTable> FindAllTables(Locale locale)
        {
            List<StringTable> tables = new List<StringTable>();
            if (locale == null)
            {
                return tables;
            }

            SortedSet<string> names = new SortedSet<string>(StringComparer.Ordinal);
            foreach (LocaleIdentifier source in SourcesOf(locale))
            {
                string folder = Path.Combine(LocalizationSettings.TablesFolder, source.Code);
                if (!Directory.Exists(folder))
                {
                    continue;
                }

                foreach (string file in Directory.GetFiles(folder, "*" + Extension))
                {
                    names.Add(Path.GetFileNameWithoutExtension(file));
                }
            }

            foreach (string name in names)
            {
                tables.Add(FindTable(name, locale));
            }

            return tables;
        }

        internal override StringTableEntry FindEntry(StringTable table, string key)
        {
            return table.GetEntry(key);
        }

        // Where a locale's table files are looked for: its own folder, a pseudo-locale's source locale, the default locale.
        private static IEnumerable<LocaleIdentifier> SourcesOf(Locale locale)
        {
            yield return locale.Identifier;
            if (locale is PseudoLocale pseudoLocale)
            {
                yield return pseudoLocale.SourceIdentifier;
            }

            Locale defaultLocale = LocalizationSettings.DefaultLocale;
            if (defaultLocale != null)
            {
                yield return defaultLocale.Identifier;
            }
        }
    }
}
