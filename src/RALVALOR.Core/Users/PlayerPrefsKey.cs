namespace RALVALOR.Core.Users
{
    /// <summary>
    /// The settings kept in the player prefs; the name of a value is its key.
    /// </summary>
    public enum PlayerPrefsKey
    {
        Language,
        DistributionPlatformLanguage,
        MasterVolume,
        MusicVolume,
        EffectsVolume,
        ScreenResolution,
        AutoSaveOption,
        UserId
    }
}
