// Stand-in for Unity Localization (UnityEngine.Localization.Tables.TableReference, TableEntryReference): names of a table and a key, see README.md.
using System;

namespace UnityEngine.Localization.Tables
{
    public struct TableReference : IEquatable<TableReference>
    {
        private readonly string m_TableCollectionName;

        private TableReference(string tableCollectionName)
        {
            m_TableCollectionName = tableCollectionName;
        }

        public string TableCollectionName => m_TableCollectionName ?? string.Empty;

        /// <summary>
        /// Any string here becomes a collection name, including one that begins with "GUID:". Unity
        /// instead reads a string with that prefix as a table GUID reference.
        /// </summary>
        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference(tableCollectionName);
        }

        public bool Equals(TableReference other)
        {
            return TableCollectionName == other.TableCollectionName;
        }

        public override bool Equals(object obj)
        {
            return obj is TableReference other && Equals(other);
        }

        public override int GetHashCode()
        {
            return TableCollectionName.GetHashCode();
        }

        public override string ToString()
        {
            return $"TableReference({TableCollectionName})";
        }
    }

    public struct TableEntryReference : IEquatable<TableEntryReference>
    {
        private readonly string m_Key;

        private TableEntryReference(string key)
        {
            m_Key = key;
        }

        public string Key => m_Key ?? string.Empty;

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference(key);
        }

        public bool Equals(TableEntryReference other)
        {
            return Key == other.Key;
        }

        public override bool Equals(object obj)
        {
            return obj is TableEntryReference other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return $"TableEntryReference({Key})";
        }
    }
}
