/*
 * Builds the key of a localized text from a table and an entry, and registers each new key in a
 * static set under a lock; Instances hands out a copy of that set. Equality and the hash use both
 * parts, so the set holds each table and entry pair once. Localize and Format pass the key to the
 * localizer that LocalizerInstanceHolder holds, so they work only while a holder has been built
 * and not yet disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;
using UnityEngine.Localization.Tables;

namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// The key of a localized text: a table and an entry of it. Every key made is kept in <see cref="Instances"/>,
    /// so that the keys can be validated against the tables (each distinct key once).
    /// </summary>
    public class LocaKey : IEquatable<LocaKey>
    {
        private static readonly HashSet<LocaKey> AllInstances = new();

        public LocaKey(TableReferenceId tableReferenceId, string key)
        {
            TableReferenceId = tableReferenceId;
            Key = key;
            lock (AllInstances)
            {
                // HashSet.Add uses Equals and GetHashCode below: a second key equal to one already
                // kept is not added, and the first one stays.
                AllInstances.Add(this);
            }
        }

        public static IEnumerable<LocaKey> Instances
        {
            get
            {
                lock (AllInstances)
                {
                    // The copy is made inside the lock, so callers enumerate an array that keys
                    // made later do not change.
                    return AllInstances.ToArray();
                }
            }
        }

        public TableReferenceId TableReferenceId { get; }

        public string Key { get; }

        public TableReference TableReference => Enums.NameOf(TableReferenceId);

        public TableEntryReference TableEntryReference => Key;

        public string Localize()
        {
            // Instance is null before a holder is built and after Dispose, and calling through it
            // then throws a NullReferenceException.
            return LocalizerInstanceHolder.Instance.Localize(this);
        }

        public string Format(object smartArg)
        {
            return LocalizerInstanceHolder.Instance.Format(this, smartArg);
        }

        public string Format(params object[] smartArgs)
        {
            return LocalizerInstanceHolder.Instance.Format(this, smartArgs);
        }

        public bool Equals(LocaKey other)
        {
            // A null other is never equal; keys are compared with string ==, which is ordinal and
            // case-sensitive.
            return other is not null && TableReferenceId == other.TableReferenceId && Key == other.Key;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LocaKey);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(TableReferenceId, Key);
        }

        public override string ToString()
        {
            // For example, the key made by SuccessStatus.Defeat.ToTitleLocaKey() reads
            // "UI/result.Defeat.title".
            return $"{TableReferenceId}/{Key}";
        }
    }
}
