/*
 * Drives the whole game as a GameProcess with text commands and checks the main menu through the
 * printed output, the log and the save file in the process's data folder. Each test first replays
 * ToMainMenu, and InMainMenu appends the test's own commands after it. Menu entries appear in the
 * output with their ids after '#', and lines such as '~ Start PlaySound' mark sounds, so the
 * assertions search for these strings. GameWithSaveGame writes a savegame.json before the game
 * runs, and that changes which entries the menu offers.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The jobs of the main menu scene, run from the game's start.
    /// </summary>
    public class MainMenuTests
    {
        /// <summary>
        /// Commands that bring a fresh process from startup to the main menu: 600 frames, a click
        /// on confirm-button, then 120 more frames.
        /// </summary>
        private static readonly string[] ToMainMenu = { "frames 600", "click confirm-button", "frames 120" };

        /// <summary>
        /// Builds a new array with ToMainMenu first and commands after it. The three start commands
        /// plus two test commands give five, in that order.
        /// </summary>
        private static string[] InMainMenu(params string[] commands)
        {
            var all = new string[ToMainMenu.Length + commands.Length];
            ToMainMenu.CopyTo(all, 0);
            commands.CopyTo(all, ToMainMenu.Length);
            return all;
        }

        private static GameProcess GameWithSaveGame()
        {
            var game = new GameProcess();
            // The file holds only a version field. For the menu, the presence of the file alone is
            // enough to offer continue and abandon instead of start.
            File.WriteAllText(Path.Combine(game.DataFolder, "savegame.json"), "{\"version\":\"0.9.0\"}");
            return game;
        }

        [Fact]
        public void WithoutASaveGameTheMenuOffersToStartAGameAndShowsTheVersion()
        {
            // Checks only the last screen in the output, so what counts is the menu state after
            // all commands, not an earlier screen.
            string screen = GameProcess.LastScreen(new GameProcess().Run(ToMainMenu));

            Assert.Contains("[START GAME] #start-game", screen);
            Assert.Contains("[SETTINGS] #settings", screen);
            Assert.Contains("[CREDITS] #credits", screen);
            Assert.Contains("[QUIT GAME] #quit-game", screen);
            Assert.Contains("v0.9.0 Demo (build 1)", screen);
            // Without a save game, the entries for an existing run must be absent.
            Assert.DoesNotContain("#continue-game", screen);
            Assert.DoesNotContain("#abandon-run", screen);
            Assert.DoesNotContain("#pick-species", screen);
        }

        [Fact]
        public void StartingAGameLoadsTheMainScene()
        {
            var game = new GameProcess();

            string output = game.Run(InMainMenu("click start-game", "frames 60"));

            Assert.Contains("~ Start PlaySound", output);
            Assert.Contains("Load scene Main", game.Log);
            Assert.Contains("~ MUS_MainMenu_Exit PlaySound", output);
        }

        [Fact]
        public void WithASaveGameTheMenuOffersToContinueOrAbandonTheRun()
        {
            var game = GameWithSaveGame();

            string output = game.Run(InMainMenu("click continue-game", "frames 60"));

            // Cuts the output before the first '~ Start PlaySound' so LastScreen sees the menu as
            // it stood before the click took effect. If that sound never appears, IndexOf gives -1
            // and Substring throws, which fails the test.
            string menu = GameProcess.LastScreen(output.Substring(0, output.IndexOf("~ Start PlaySound")));
            Assert.Contains("[CONTINUE] #continue-game", menu);
            Assert.Contains("[ABANDON RUN] #abandon-run", menu);
            Assert.DoesNotContain("#start-game", menu);
            Assert.Contains("Load scene Main", game.Log);
        }

        [Fact]
        public void AbandoningTheRunAfterConfirmationDeletesTheSaveGame()
        {
            var game = GameWithSaveGame();

            // Here confirm-button answers the abandon dialog, not the startup screen. Two frames
            // then let the menu show the result.
            string output = game.Run(InMainMenu("click abandon-run", "click confirm-button", "frames 2"));

            // Takes the output from the first confirmationDialog onward. If the dialog never
            // appears, Substring throws on -1.
            string dialog = output.Substring(output.IndexOf("== confirmationDialog"));
            Assert.Contains("Do you really want to abandon your run? The save game will be deleted.", dialog);
            Assert.Contains("[Yes] #confirm-button", dialog);
            Assert.Contains("[No] #cancel-button", dialog);
            Assert.False(File.Exists(Path.Combine(game.DataFolder, "savegame.json")));
            string screen = GameProcess.LastScreen(output);
            Assert.Contains("[START GAME] #start-game", screen);
            Assert.DoesNotContain("== confirmationDialog", screen);
        }

        [Fact]
        public void CancellingTheConfirmationKeepsTheSaveGame()
        {
            var game = GameWithSaveGame();

            string screen = GameProcess.LastScreen(game.Run(InMainMenu("click abandon-run", "click cancel-button", "frames 2")));

            Assert.True(File.Exists(Path.Combine(game.DataFolder, "savegame.json")));
            Assert.DoesNotContain("== confirmationDialog", screen);
            Assert.Contains("[CONTINUE] #continue-game", screen);
        }

        [Fact]
        public void EverySettingIsKeptAcrossARestart()
        {
            var game = new GameProcess();
            // The settings are set in one Run and read back in a second Run on the same
            // GameProcess, so only values that survive the restart can show up.
            game.Run(InMainMenu("click settings",
                "set screen-resolutions 1280 x 720", "set master-volume 40", "set music-volume 30",
                "set effects-volume 20", "set auto-save Every week", "set language Français"));

            string screen = GameProcess.LastScreen(game.Run(InMainMenu("click settings")));

            Assert.Contains("Screen resolution: <1280 x 720> #screen-resolutions", screen);
            // The refresh rate is never set by the commands, yet it is checked as 60 Hz alongside
            // the values that were set.
            Assert.Contains("Refresh rate: <60 Hz> #refresh-rates", screen);
            Assert.Contains("Master volume: 40 #master-volume", screen);
            Assert.Contains("Music volume: 30 #music-volume", screen);
            Assert.Contains("Effects volume: 20 #effects-volume", screen);
            Assert.Contains("Auto save: <Every week> #auto-save", screen);
            Assert.Contains("Language: <Français> #language", screen);
        }

        [Fact]
        public void TheSettingsCloseWithTheirCloseButton()
        {
            string output = new GameProcess().Run(InMainMenu("click settings", "click close-button", "frames 30"));

            Assert.Contains("== settings", output);
            Assert.Contains("~ SettingsClosed PlaySound", output);
            Assert.DoesNotContain("== settings", GameProcess.LastScreen(output));
        }

        [Fact]
        public void TheCreditsOpenAndCloseWithEscape()
        {
            string output = new GameProcess().Run(InMainMenu("click credits", "key Escape", "frames 30"));

            // opened > 0 proves the credits appeared at some point; the last screen must no longer
            // show them after Escape.
            int opened = output.IndexOf("== credits");
            Assert.True(opened > 0);
            Assert.DoesNotContain("== credits", GameProcess.LastScreen(output));
        }

        [Fact]
        public void QuittingAsksFirstAndTheQuitButtonEndsTheGame()
        {
            // The 'screen' commands print the state before the quit click and after the five
            // frames.
            string output = new GameProcess().Run(InMainMenu("click quit-game", "screen", "click quit-button", "frames 5", "screen"));

            Assert.Contains("Do you really want to quit the demo? The full game awaits you.", output);
            Assert.Contains("[QUIT GAME] #quit-button", output);
            Assert.Contains("~ ButtonQuit PlaySound", output);
            // The quit sound must be the last '~ ' line in the whole output, so nothing plays
            // after the quit button.
            Assert.Equal(output.IndexOf("~ ButtonQuit PlaySound"), output.LastIndexOf("~ "));
        }

        [Fact]
        public void TheQuitConfirmationClosesWithEscape()
        {
            string output = new GameProcess().Run(InMainMenu("click quit-game", "key Escape", "frames 30"));

            Assert.Contains("== quitConfirmation", output);
            Assert.Contains("~ ButtonBackSound PlaySound", output);
            Assert.DoesNotContain("== quitConfirmation", GameProcess.LastScreen(output));
        }

        [Fact]
        public void WithCheatsEnabledPressingYTwiceShowsTheCheatWindowWithThePlayerPrefsAndLoadsABundledSaveGame()
        {
            // The process gets an assets folder whose settings turn cheats on.
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));

            // RunUntil stops once a DAYS line is followed by a line reading 3, the day of the
            // bundled save chosen in the dropdown.
            string output = game.RunUntil(printed => Regex.IsMatch(printed, @"DAYS\n\s+3\n"), InMainMenu("click settings",
                "set master-volume 40", "click close-button", "key Y", "key Y", "set load-save-game-dropdown-field Before the locusts",
                "click load-save-game-button"));

            // Index 7 is the eighth printed screen, the one after the two Y presses. The index
            // depends on how many screens the earlier commands print.
            string screen = Play.Screens(output)[7];
            Assert.Contains("== mainMenuCheatWindow", screen);
            // The master volume of 40 set on the settings screen is listed among the PlayerPrefs
            // as 0.4.
            Assert.Contains("MasterVolume: 0.4", screen);
            Assert.Contains("[Load Save Game] #load-save-game-button", screen);
            Assert.Matches(@"DAYS\n\s+3\n", GameProcess.LastScreen(output));
        }

        [Fact]
        public void WithoutCheatsTheCheatWindowStaysClosed()
        {
            // Without cheatsEnabled, the same two Y presses must leave the window closed.
            string screen = GameProcess.LastScreen(new GameProcess().Run(InMainMenu("key Y", "key Y")));

            Assert.DoesNotContain("== mainMenuCheatWindow", screen);
        }
    }
}
