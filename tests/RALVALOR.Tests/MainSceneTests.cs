/*
 * Runs the game from startup into the Main scene and checks new runs, saving and continuing,
 * hotkeys, the camera, cheats, missing localization keys and audio, using the printed output and
 * the log. The shared command sequences NewRun and ToMainMenu, Then for appending commands, and
 * WithSave and AtRound for preparing a save all come from Play. Many checks compare IndexOf
 * positions to prove that one line came after another, or count occurrences with Count. Output is
 * split on '-- frame ' markers, and indexing from the end picks the screens printed by the last
 * commands.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The jobs of the Main scene's run, run from the game's start: a new run, its ticks, saving and continuing,
    /// hotkeys, the camera, cheats, the string checks and the audio.
    /// </summary>
    public class MainSceneTests
    {
        /// <summary>
        /// Returns the word on the line after '#previous-quadrant-button', the quadrant name shown
        /// there. If the button is absent, the result is an empty string.
        /// </summary>
        private static string Quadrant(string screen) => Regex.Match(screen, @"#previous-quadrant-button\n\s+(\w+)").Groups[1].Value;

        /// <summary>
        /// Counts literal, non-overlapping occurrences. Regex.Escape stops characters such as '.'
        /// or '+' in the text from acting as pattern syntax.
        /// </summary>
        private static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        /// <summary>
        /// A save game of a continued run in the small hours of its third day, just before the locusts come.
        /// </summary>
        private static GameProcess GameBeforeTheLocusts(GameProcess game) => WithSave(game, AtRound(1435));

        [Fact]
        public void ANewRunPlaysTheIntroAndTheChoiceThenPlacesTheTribeAndTicks()
        {
            var game = new GameProcess();

            // Alpha3 sets the 3X speed, as the hotkey test shows. RunUntil then keeps going until
            // an HOURS line is followed by a digit from 1 to 9, which means time has advanced.
            string output = game.RunUntil(printed => Regex.IsMatch(printed, @"HOURS\n\s+[1-9]"), Then(NewRun, "key Alpha3"));

            Assert.Contains("== introCutScene", output);
            Assert.Contains("[Skip] #skip-button", output);
            Assert.Contains("Who leads the tribe?", output);
            int loading = output.IndexOf("== loadingScreen");
            // The loading screen must come after the starting choice button's sound, and the
            // fire's ambience after the loading screen.
            Assert.True(loading > output.IndexOf("~ UiStartingChoiceWindowOptionButton PlaySound"));
            Assert.True(output.IndexOf("~ SFX_TheFire_AmbientFire PlayEvent @TheFire") > loading);
            // Six Gender switches, one per tribe member, as the count in the continue test below
            // also shows.
            Assert.Equal(6, Count(output, "~ Gender SetSwitch"));
            Assert.Contains("~ GlobalParameter SetGlobalSwitch timeOfDay=Night", output);
            Assert.Contains("~ GlobalParameter SetGlobalParameter rpmFear=0.1", output);
            string screen = GameProcess.LastScreen(output);
            Assert.DoesNotContain("== loadingScreen", screen);
            Assert.Contains("Telemetry event RunStarted sent", game.Log);
            Assert.Contains("Telemetry event RunStartOfDay sent", game.Log);
        }

        [Fact]
        public void TheRunIsSavedAtTheEndOfTheDayAndContinuesAfterARestart()
        {
            var game = new GameProcess();
            string save = Path.Combine(game.DataFolder, "savegame.json");
            // Stops only once the save file exists and a CardPopup sound has been printed.
            string output = game.RunUntil(printed => File.Exists(save) && printed.Contains("~ CardPopup PlaySound"),
                Then(NewRun, "key Alpha3"));
            // The saved tick must be at round 480, the round at which this end-of-day save was
            // written.
            Assert.Contains("\"tick\":{\"round\":480", File.ReadAllText(save));
            // Slices the output from the CardPopup sound onward, and a Visitors event must appear
            // after it.
            Assert.Contains("Visitors", output[output.IndexOf("~ CardPopup PlaySound")..]);

            // A second Run on the same process, which continues from the save written above.
            output = game.Run(Then(ToMainMenu, "click continue-game", "frames 120"));

            Assert.Contains("[CONTINUE] #continue-game", output);
            Assert.DoesNotContain("== introCutScene", output);
            Assert.DoesNotContain("== startingChoiceWindow", output);
            Assert.Contains("~ SFX_TheFire_AmbientFire PlayEvent @TheFire", output);
            Assert.Equal(6 + 2, Count(output, "~ Gender SetSwitch")); // the members, and the two on the stage of the event
            // Day 2 shows because the run was saved at the end of its first day.
            Assert.Matches(@"DAYS\n\s+2\n", GameProcess.LastScreen(output));
            Assert.StartsWith("Visitors", Labels(GameProcess.LastScreen(output), "eventWindowMedium"));
        }

        [Fact]
        public void ABrokenSaveGameIsAcknowledgedAndLeadsBackToTheMainMenu()
        {
            var game = new GameProcess();
            // A save with only a version field, which this continue cannot load.
            File.WriteAllText(Path.Combine(game.DataFolder, "savegame.json"), "{\"version\":\"0.9.0\"}");

            // 'screen' prints the error dialog between the wait and the click that answers it.
            string output = game.Run(Then(ToMainMenu, "click continue-game", "frames 30", "screen", "click confirm-button", "frames 120"));

            Assert.Contains("The save game could not be loaded.", output);
            Assert.Contains("[Back to the main menu] #confirm-button", output);
            Assert.Contains("== mainMenu", GameProcess.LastScreen(output));
        }

        [Fact]
        public void SpacePausesAndResumesTheKeysSetTheSpeedAndTheHornAndFireHotkeysToggle()
        {
            string output = new GameProcess().Run(Then(NewRun, "key Space", "key Space", "key Plus", "key Minus", "key Alpha3",
                "key Plus", "key N", "key F"));

            // Takes the speed label from each frame, either PAUSED or a digit followed by X. A
            // frame with neither gives an empty string.
            string[] screens = output.Split("-- frame ").Skip(1).Select(screen => Regex.Match(screen, @"\n\s+(PAUSED|\dX)\n").Groups[1].Value).ToArray();
            // The last eight screens match the eight keys in order. Space pauses, Space resumes at
            // 1X, Plus gives 2X, Minus returns to 1X, Alpha3 sets 3X, and Plus, N and F all leave
            // 3X.
            Assert.Equal(new[] { "PAUSED", "1X", "2X", "1X", "3X", "3X", "3X", "3X" }, screens[^8..]);
            Assert.Equal(7, Count(output, "~ Zoom PlaySound"));
            // The fire hotkey shows up as TheFire's Building_Active_State switch set to Inactive.
            Assert.Contains("~ Building_Active_State SetSwitch Inactive @TheFire", output);
        }

        [Fact]
        public void TheCameraFollowsTheAxesAndTheScreenEdgeAndTheWheelZoomsIntoTheStrategyViewButNotOverTheUI()
        {
            // Thirteen commands, so screens[^13] belongs to the first. Holding W gives North,
            // holding S gives South, and with the pointer at y 1079 the camera is back to North
            // after 600 frames.
            string output = new GameProcess().Run(Then(NewRun, "hold W 300", "hold S 600", "move 960 1079", "frames 600",
                "point speed-1-button", "wheel -5", "move 960 540", "wheel -60", "frames 40", "wheel -1", "frames 60", "wheel 1", "frames 60"));

            string[] screens = output.Split("-- frame ").Skip(1).ToArray();
            Assert.Equal(new[] { "North", "South", "North" }, new[] { screens[^13], screens[^12], screens[^10] }.Select(Quadrant));
            Assert.DoesNotContain("CameraZoom", screens[^9]);
            Assert.Contains("CameraZoom", screens[^7]);
            // screens[^7..^4] joins the seventh- to fifth-last screens, since a range's end is
            // exclusive. The strategy view must not toggle in them.
            Assert.DoesNotContain("strategy_view", string.Concat(screens[^7..^4]));
            // The fourth- and third-last screens, where zooming further out must switch the view
            // to strategy.
            string zoomedOut = string.Concat(screens[^4..^2]);
            Assert.Contains("~ Sfx_toggle_strategy_view_on PlaySound", zoomedOut);
            Assert.Contains("~ GlobalParameter SetGlobalSwitch CurrentView__AudioPrioritySwitch=StrategyView", zoomedOut);
            Assert.Contains("~ Sfx_toggle_strategy_view_off PlaySound", string.Concat(screens[^2..]));
        }

        [Fact]
        public void WithCheatsEnabledTheCheatHotkeysChangeWhatTheyName()
        {
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));

            string output = game.Run(Then(NewRun, "key LeftControl+Alpha8", "key LeftControl+U", "key LeftControl+R",
                "key LeftControl+Alpha6", "key LeftControl+Alpha4", "frames 10"));

            // Seven switches is one more than the six of a new run, so one of the cheat hotkeys
            // adds a Gender switch.
            Assert.Equal(7, Count(output, "~ Gender SetSwitch"));
            Assert.Contains("~ BuildingAmbience PlaySound @Granary", output);
            Assert.Contains("~ GlobalParameter SetGlobalSwitch RAIN=1", output);
            Assert.Contains("~ TentacleSpawn PlaySound", output);
            // A 10X speed is above the 3X that the speed keys reached in the hotkey test.
            Assert.Matches(@"\n\s+10X\n", GameProcess.LastScreen(output));
        }

        [Fact]
        public void WithTheStringChecksOnAMissingKeyIsReported()
        {
            // An assets folder with the localization key checks turned on; the test edits a table
            // inside it.
            string assets = GameProcess.AssetsWithSettings(("validateLocaKeys", "true"));
            string table = Path.Combine(assets, "localization", "en", "GameData.tsv");
            // Rewrites the English GameData table without the event.quarrel.title line, so only
            // that key is missing. Matching on the key plus a tab keeps longer keys that share the
            // prefix.
            File.WriteAllLines(table, File.ReadAllLines(table).Where(line => !line.StartsWith("event.quarrel.title\t")));
            var game = new GameProcess(assetsFolder: assets);

            game.Run(Then(NewRun, "frames 120"));

            Assert.Contains("Missing loca key(s)!\n- GameData\nevent.quarrel.title\n", game.Log);
            // The missing key is reported exactly once, and no unused-key report comes with it.
            Assert.Equal(1, Count(game.Log, "Missing loca key(s)!"));
            Assert.DoesNotContain("Unused loca key(s) in table 'GameData'", game.Log);
        }

        [Fact]
        public void TheMusicFollowsTheTimeOfDayThePauseAndTheDisasters()
        {
            // Starts from the save just before the locusts on day three. After the continue and
            // the Space key, RunUntil stops once timeOfDay=Dawn is printed.
            string output = GameBeforeTheLocusts(new GameProcess()).RunUntil(printed => printed.Contains("timeOfDay=Dawn"),
                Then(ToMainMenu, "click continue-game", "frames 60", "key Space"));

            Assert.Contains("~ GlobalParameter SetGlobalSwitch CurrentView__AudioPrioritySwitch=Menu", output);
            int locusts = output.IndexOf("~ GlobalParameter SetGlobalSwitch LOCUSTS=true");
            Assert.True(locusts > 0);
            Assert.Contains("~ GlobalParameter SetGlobalSwitch isUnderAttack=Locust", output);
            // The locusts must be switched on before dawn is signalled.
            Assert.True(output.IndexOf("~ GlobalParameter SetGlobalSwitch timeOfDay=Dawn") > locusts);
        }

        [Fact]
        public void TheSoundsOfRisingWaterDisastersAndTheLostRunArePlayed()
        {
            // The same save as above, with cheats enabled so that LeftControl+W takes effect
            // before Space.
            var game = GameBeforeTheLocusts(new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true"))));
            string output = game.RunUntil(printed => printed.Contains("~ WEATHERLOCUSTSTART PlaySound"),
                Then(ToMainMenu, "click continue-game", "frames 60", "key LeftControl+W", "key Space"));

            Assert.Contains("~ SFX_StayOutOfWater PlaySound", output);
            Assert.Contains("~ disaster_stinger_MUSIC_PLAY PlaySound", output);
            Assert.Contains("~ WEATHERLOCUSTSTART PlaySound", output);

            // A fresh process on the same assets folder, so cheats stay on. It starts a new run,
            // presses LeftControl+Alpha7 six times and waits 30 frames; the last screen must then
            // show the result disclaimer.
            output = new GameProcess(assetsFolder: game.AssetsFolder).Run(Then(NewRun,
                Enumerable.Repeat("key LeftControl+Alpha7", 6).Append("frames 30").ToArray()));

            Assert.Contains("~ disaster_stinger_MUSIC_PLAY PlaySound", output);
            Assert.Contains("== resultWindowDisclaimer", GameProcess.LastScreen(output));
        }
    }
}
