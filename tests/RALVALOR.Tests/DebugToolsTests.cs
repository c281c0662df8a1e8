/*
 * Each test starts the game as its own process through GameProcess, sometimes over a copy of the
 * assets with one setting changed. It types commands after the helpers from Play, then checks the
 * printed screens and the error log. No test shares a game or data folder with another.
 */
using System.IO;
using System.Linq;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The debug and QA tools of a run, from the game's start: the cheat and debug windows, the fake world and the
    /// style sheet check.
    /// </summary>
    public class DebugToolsTests
    {
        [Fact]
        public void WithCheatsEnabledYPressedTwiceOpensTheCheatWindowThatPausesAndShowsAnyEvent()
        {
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));

            string output = game.Run(Then(NewRun, "key Y", "key Y", "set agent-augmentations-and-body-replacement true",
                "set show-event-dropdown-field quarrel", "click show-event-button"));

            // The last five screens are read as the results of the five commands typed after
            // NewRun. So screens[1] follows the second Y and screens[4] follows the click that
            // shows the quarrel.
            string[] screens = Screens(output)[^5..];
            Assert.Equal("", Document(screens[0], "cheatWindow"));
            Assert.Contains(": < - No Event selected -> #show-event-dropdown-field", Document(screens[1], "cheatWindow"));
            Assert.Equal("PAUSED", Labels(screens[1], "speedControlBar"));
            Assert.Contains("[x] Glowing Eyes", screens[2]);
            Assert.Equal("", Document(screens[4], "cheatWindow"));
            Assert.StartsWith("A quarrel", Labels(screens[4], "eventWindowMedium"));
        }

        [Fact]
        public void F3PressedTwiceOpensTheDebugWindowWhoseAutosaveSavesTheRun()
        {
            var game = new GameProcess();
            string save = Path.Combine(game.DataFolder, "savegame.json");

            // RunUntil keeps sending frames because the save appears only as the world ticks. It
            // stops once the file exists and the last screen's overlay document is empty.
            string output = game.RunUntil(printed => File.Exists(save) && Document(GameProcess.LastScreen(printed), "saveGameOverlay") == "",
                Then(NewRun, "key F3", "key F3", "click autosave-button"));

            string[] screens = Screens(output);
            Assert.Equal("", Document(screens[NewRun.Length], "debugWindow"));
            // The pattern lets the millisecond figure be negative, makes the Agent part optional
            // and accepts only an elapsed time under ten seconds.
            Assert.Matches(@"^\d+ Target: 60 - -?\d+ ms / \d+ ms - - \(0, 0\)( Agent)? 00:00:0\d -$", Labels(screens[NewRun.Length + 1], "debugWindow"));
            Assert.Contains("\"tick\":{\"round\":", File.ReadAllText(save));
            Assert.Contains("[SaveGameOverlayController] Binding took", game.Log);
        }

        [Fact]
        public void TheFakeWorldStandsInForTheGroundBehindEverything()
        {
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("fakeWorldEnabled", "true")));

            string output = game.Run(NewRun);

            Assert.Equal("fakeWorld", Documents(GameProcess.LastScreen(output))[0]);
            Assert.DoesNotContain("[FogOfWarEntity] Redrawing", game.Log);
        }

        [Fact]
        public void WithTheStyleSheetCheckOnAMissingClassIsReported()
        {
            string assets = GameProcess.AssetsWithSettings(("validateStyleSheets", "true"));
            string perks = Path.Combine(assets, "ui", "styles", "perks.uss");
            // The removed block must match the file exactly, line feeds included. Otherwise
            // Replace leaves the file unchanged and the log check fails.
            File.WriteAllText(perks, File.ReadAllText(perks).Replace(".perk.thuk {\n}\n", ""));
            var game = new GameProcess(assetsFolder: assets);

            game.Run(Then(ToMainMenu, "click start-game", "frames 60"));

            Assert.Contains("Missing USS rules!\n- ui/styles/perks.uss\n\n.perk.thuk {\n}\n", game.Log);
            // Splitting on the message gives one more piece than it has occurrences, so this
            // demands exactly one report.
            Assert.Equal(1, game.Log.Split("Missing USS rules!").Length - 1);
        }
    }
}
