/*
 * Serves player prefs from a dictionary of strings. Ints and floats are stored as text and parsed
 * back on read, with floats in the invariant culture so the decimal point survives any current
 * culture. A missing key reads as 0, 0f or an empty string.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RALVALOR.Core.Users;

namespace RALVALOR.Tests
{
    /// <summary>
    /// Player prefs kept in memory, for the services that read and write them.
    /// </summary>
    public class InMemoryPlayerPrefs : IPlayerPrefsRepository
    {
        private readonly Dictionary<PlayerPrefsKey, string> _values = new();

        public int Saves { get; private set; }

        public bool HasKey(PlayerPrefsKey key) => _values.ContainsKey(key);
        public int GetInt(PlayerPrefsKey key) => _values.TryGetValue(key, out string value) ? int.Parse(value) : 0;
        public void SetInt(PlayerPrefsKey key, int value) => _values[key] = value.ToString();
        public float GetFloat(PlayerPrefsKey key) => _values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0f;
        public void SetFloat(PlayerPrefsKey key, float value) => _values[key] = value.ToString(CultureInfo.InvariantCulture);
        public string GetString(PlayerPrefsKey key) => _values.TryGetValue(key, out string value) ? value : "";
        public void SetString(PlayerPrefsKey key, string value) => _values[key] = value;
        /// <summary>
        /// Writes nothing anywhere; it only counts calls, so a test can check through Saves that a
        /// save was asked for.
        /// </summary>
        public void Save() => Saves++;
        public IEnumerable<(string Key, string Value)> GetAllValues() => _values.Select(pair => (pair.Key.ToString(), pair.Value));
    }
}
