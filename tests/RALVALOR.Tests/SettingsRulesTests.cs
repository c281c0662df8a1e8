/*
 * Checks the language, audio, autosave and player-prefs rules directly against the settings
 * services. InMemoryPlayerPrefs holds the preferences, so a second service built over the same
 * prefs shows what was persisted. The class belongs to the engine collection, so xUnit does not
 * run it in parallel with that collection's other tests while it sets the engine's static paths.
 */
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Users;
using RALVALOR.Game.Settings;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the settings that the settings screen and the start rest on.
    /// </summary>
    [Collection(EngineCollection.Name)]
    public class SettingsRulesTests
    {
        /// <summary>
        /// Sets the streaming assets path to the assets folder beside the test binaries, then
        /// creates and initializes the service over the given prefs. Calling it twice over one
        /// prefs object shows what a new start restores.
        /// </summary>
        private static LanguageSettingsService LanguageSettings(InMemoryPlayerPrefs prefs)
        {
            UnityEngine.Application.SetStreamingAssetsPath(System.IO.Path.Combine(System.AppContext.BaseDirectory, "assets"));
            var service = new LanguageSettingsService(prefs);
            service.Initialize();
            return service;
        }

        [Fact]
        public void TheDistributionPlatformsLanguageIsTakenOnceAndThePlayersOwnChoiceWinsAfterwards()
        {
            var prefs = new InMemoryPlayerPrefs();
            var service = LanguageSettings(prefs);

            service.SetLanguageFromDistributionPlatform(Language.German);
            Assert.Equal(Language.German, service.SelectedLanguage);

            service.SetLanguage(Language.French);
            // The platform giving German again does not override the player's choice of French.
            service.SetLanguageFromDistributionPlatform(Language.German);
            Assert.Equal(Language.French, service.SelectedLanguage);

            // A platform language different from the one it gave before is applied and persisted:
            // a new service over the same prefs starts in Spanish.
            service.SetLanguageFromDistributionPlatform(Language.Spanish);
            Assert.Equal(Language.Spanish, service.SelectedLanguage);
            Assert.Equal(Language.Spanish, LanguageSettings(prefs).SelectedLanguage);
        }

        [Fact]
        public void ALanguageTheGameDoesNotSupportIsIgnoredAndAPersistedOneIsRestored()
        {
            var prefs = new InMemoryPlayerPrefs();
            // 99 is not a supported language, so the stored value is ignored and the service
            // starts in English.
            prefs.SetInt(PlayerPrefsKey.Language, 99);
            var service = LanguageSettings(prefs);
            Assert.Equal(Language.English, service.SelectedLanguage);

            service.SetLanguage((Language)99);
            Assert.Equal(Language.English, service.SelectedLanguage);

            service.SetLanguage(Language.Japanese);
            Assert.Equal(Language.Japanese, LanguageSettings(prefs).SelectedLanguage);
        }

        [Fact]
        public void VolumesAreDecibelsOnTheMixersScale()
        {
            // Levels at or below 0 give the mixer's floor of -80 dB, and levels at or above 1 give
            // 0 dB. The expected values at 0.1 and 0.5 equal 60·log10 of the level, for example 60
            // × log10 0.5 ≈ -18.062. The value at 0.05 equals -60 + 20·log10(0.05 / 0.1) ≈
            // -66.021.
            Assert.Equal(-80f, AudioSettingsService.RelativeToVolume(0f));
            Assert.Equal(-80f, AudioSettingsService.RelativeToVolume(-1f));
            Assert.Equal(0f, AudioSettingsService.RelativeToVolume(1f));
            Assert.Equal(0f, AudioSettingsService.RelativeToVolume(2f));
            Assert.Equal(-66.021f, AudioSettingsService.RelativeToVolume(0.05f), 3);
            Assert.Equal(-60f, AudioSettingsService.RelativeToVolume(0.1f), 3);
            Assert.Equal(-18.062f, AudioSettingsService.RelativeToVolume(0.5f), 3);
        }

        [Fact]
        public void TheAutosaveOptionIsEveryDayUntilThePlayerChoosesAnother()
        {
            var prefs = new InMemoryPlayerPrefs();
            var repository = new AutoSaveOptionRepository(prefs);
            Assert.Equal(AutoSaveOption.EveryDay, repository.SelectedAutoSaveOption);

            repository.SetAutoSaveOption(AutoSaveOption.Off);

            Assert.Equal(AutoSaveOption.Off, new AutoSaveOptionRepository(prefs).SelectedAutoSaveOption);
            // Setting the option saved the prefs exactly once.
            Assert.Equal(1, prefs.Saves);
        }

        [Fact]
        public void ThePlayerPrefsListEachSetValueInItsType()
        {
            // A new temporary persistent data path keeps earlier prefs out of the listing.
            UnityEngine.Application.SetPersistentDataPath(System.IO.Directory.CreateTempSubdirectory("ralvalor-prefs-").FullName);
            var repository = new PlayerPrefsRepository();
            repository.SetFloat(PlayerPrefsKey.MasterVolume, 0.25f);
            repository.SetInt(PlayerPrefsKey.Language, (int)Language.German);
            repository.SetString(PlayerPrefsKey.ScreenResolution, "1280x720-60,1");

            // Values come back as strings keyed by key name: 0.25 as "0.25" and German as its
            // number, 2. A key that was never set, such as MusicVolume, is absent.
            var values = repository.GetAllValues().ToDictionary(pair => pair.Key, pair => pair.Value);

            Assert.Equal("0.25", values["MasterVolume"]);
            Assert.Equal("2", values["Language"]);
            Assert.Equal("1280x720-60,1", values["ScreenResolution"]);
            Assert.False(values.ContainsKey("MusicVolume"));
        }
    }
}
