// Stand-in for Unity Localization (UnityEngine.Localization.Tables.StringTable, StringTableEntry): a table read from <folder>/<locale>/<TableName>.tsv, see README.md.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Localization.Tables
{
    public class StringTableEntry
    {
        internal StringTableEntry(StringTable table, string key, string value)
        {
            Table = table;
            Key = key;
            Value = value;
        }

        internal StringTable Table { get; }

        public string Key { get; }

        /// <summary>
        /// Read-only here, while Unity's StringTableEntry.Value also has a setter.
        /// </summary>
        public string Value { get; }

        public override string ToString()
        {
            return $"{Key} - {Value}";
        }
    }

    public class StringTable
    {
        // Entries in file order.
        private readonly Dictionary<string, StringTableEntry> m_Entries = new Dictionary<string, StringTableEntry>();

        /// <summary>
        /// Private, so a table can only come from Load; Unity's StringTable is a ScriptableObject
        /// asset instead.
        /// </summary>
        private StringTable(string tableCollectionName, LocaleIdentifier localeIdentifier)
        {
            TableCollectionName = tableCollectionName;
            LocaleIdentifier = localeIdentifier;
        }

        public string TableCollectionName { get; }

        public LocaleIdentifier LocaleIdentifier { get; }

        public ICollection<StringTableEntry> Values => m_Entries.Values;

        public StringTableEntry GetEntry(string key)
        {
            return key != null && m_Entries.TryGetValue(key, out StringTableEntry entry) ? entry : null;
        }

        public override string ToString()
        {
            return $"{TableCollectionName}({LocaleIdentifier.Code})";
        }

        // Lines "key<TAB>text"; blank lines are skipped; in text \n is a line break, \t a tab, \\ a backslash
        // (any other backslash stays, e.g. SmartFormat's \{ ). A later line with the same key replaces the earlier.
        internal static StringTable Load(string path, string tableCollectionName, LocaleIdentifier localeIdentifier)
        {
            StringTable table = new StringTable(tableCollectionName, localeIdentifier);
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                int tab = line.IndexOf('\t');
                if (tab <= 0)
                {
                    throw new InvalidDataException($"{path}:{i + 1}: expected 'key<TAB>text', got '{line}'");
                }

                string key = line.Substring(0, tab);
                table.m_Entries[key] = new StringTableEntry(table, key, Unescape(line.Substring(tab + 1)));
            }

            return table;
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[i + 1];
                    if (next == 'n' || next == 't' || next == '\\')
                    {
                        builder.Append(next == 'n' ? '\n' : next == 't' ? '\t' : '\\');
                        i++;
                        continue;
                    }
                }

                builder.Append(c);
            }

            return builder.ToString();
        }
    }
}
