/*
 * Stores the player's settings in Unity's PlayerPrefs, keyed by each PlayerPrefsKey's enum name,
 * with typed getters and setters that pass straight through. GetAllValues yields a name and text
 * pair for every key that has a stored value. It chooses the getter per key because PlayerPrefs
 * keeps each value under its type and returns the default when it is read with another type.
 */
using System.Collections.Generic;
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Core.Users
{
    public interface IPlayerPrefsRepository
    {
        bool HasKey(PlayerPrefsKey key);
        int GetInt(PlayerPrefsKey key);
        void SetInt(PlayerPrefsKey key, int value);
        float GetFloat(PlayerPrefsKey key);
        void SetFloat(PlayerPrefsKey key, float value);
        string GetString(PlayerPrefsKey key);
        void SetString(PlayerPrefsKey key, string value);
        void Save();
        IEnumerable<(string Key, string Value)> GetAllValues();
    }

    /// <summary>
    /// The player's settings in Unity's player prefs.
    /// </summary>
    public class PlayerPrefsRepository : IPlayerPrefsRepository
    {
        public bool HasKey(PlayerPrefsKey key)
        {
            return PlayerPrefs.HasKey(key.ToString());
        }

        public int GetInt(PlayerPrefsKey key)
        {
            // A missing key yields the default of 0; use HasKey to tell it apart from a stored 0.
            return PlayerPrefs.GetInt(key.ToString());
        }

        public void SetInt(PlayerPrefsKey key, int value)
        {
            PlayerPrefs.SetInt(key.ToString(), value);
        }

        public float GetFloat(PlayerPrefsKey key)
        {
            return PlayerPrefs.GetFloat(key.ToString());
        }

        public void SetFloat(PlayerPrefsKey key, float value)
        {
            PlayerPrefs.SetFloat(key.ToString(), value);
        }

        public string GetString(PlayerPrefsKey key)
        {
            return PlayerPrefs.GetString(key.ToString());
        }

        public void SetString(PlayerPrefsKey key, string value)
        {
            PlayerPrefs.SetString(key.ToString(), value);
        }

        public void Save()
        {
            // Writes pending changes to disk now rather than leaving it to Unity on quit.
            PlayerPrefs.Save();
        }

        public IEnumerable<(string Key, string Value)> GetAllValues()
        {
            foreach (PlayerPrefsKey key in Enums.GetValues<PlayerPrefsKey>())
            {
                if (HasKey(key))
                {
                    yield return (key.ToString(), ValueAsString(key));
                }
            }
        }

        private string ValueAsString(PlayerPrefsKey key)
        {
            // The volumes are read as floats and ScreenResolution and UserId as strings; every
            // other key, Language included, is read as an int. A new key stored as a float or
            // string needs a case here, or it lists as 0.
            return key switch
            {
                PlayerPrefsKey.MasterVolume or PlayerPrefsKey.MusicVolume or PlayerPrefsKey.EffectsVolume => GetFloat(key).ToString(),
                PlayerPrefsKey.ScreenResolution or PlayerPrefsKey.UserId => GetString(key),
                _ => GetInt(key).ToString()
            };
        }
    }
}
